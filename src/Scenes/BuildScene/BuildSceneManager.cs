using System.Collections.Generic;
using FSM;
using FSM.BelveTro;
using Scenes.BaseGameScene;
using Scenes.BuildScene;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

/// <summary>
/// The home island: the player's own buildings, the build HUD, and the camera that selects and
/// places buildings.
/// </summary>
public class BuildSceneManager : BaseGameSceneManager
{
	public const string HOME_ISLAND_ID = "1001";

	public new BuildCameraControllerState Camera { get { return cameraState as BuildCameraControllerState; } }

	/// <summary>
	/// Storage of each resource on the island.
	/// </summary>
	public LockableDictionary<string, int> maxResources = new LockableDictionary<string, int>();

	public override bool IsPlayerScene { get { return true; } }

	public override bool Init(SceneInitArgs args)
	{
		var islandDef = Locator.Defs.GlobalMap.Islands[HOME_ISLAND_ID];
		args.Target = new TargetIsland { Owner = Locator.Player, OwnerType = "player", IslandType = islandDef.IslandType, GlobalMapIslandDefId = HOME_ISLAND_ID };
		cameraState = new BuildCameraControllerState();
		base.Init(args);
		foreach (string resource in Locator.Player.Resources.Keys)
			maxResources[resource] = ResourcesHelper.GetMaxResource(Locator.Player, resource);

		Locator.Camera.AddState("IslandCamera", cameraState, true);
		Locator.Camera.SwitchState("IslandCamera");
		mapItems = new GameObject("MapItems").AddComponent<BaseMapItemsManager>();
		units = new GameObject("Units").AddComponent<BaseUnitsManager>();
		mapItems.Init(TargetData, env);
		units.Init(TargetData, env);
		units.PostInit();

		Locator.GUI.HUD.LoadHUD("GameScene", GameGUI.HUDsManager.States.Build, true);
		Locator.GUI.HUD.SwitchHUD("GameScene");
		initialized = true;
		return true;
	}

	protected override void InitStateMachine()
	{
		base.InitStateMachine();
		fsm.RegisterState(FSMStateID.BuildSceneRegular, typeof(BuildSceneStateRegular), true);
		fsm.SetStartState(FSMStateID.BuildSceneRegular);
	}

	public override void Uninit()
	{
		base.Uninit();
		units.Uninit();
		mapItems.Uninit();
	}
}

namespace Scenes.BuildScene
{
	/// <summary>
	/// Only state of the build scene; it keeps running.
	/// </summary>
	public class BuildSceneStateRegular : BelveTroBaseState<BuildSceneManager>
	{
		public override StateExecuteResult Execute()
		{
			return StateExecuteResult.Continue;
		}
	}
}
