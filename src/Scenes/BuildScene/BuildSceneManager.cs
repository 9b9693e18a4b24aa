using System.Collections.Generic;
using FSM;
using FSM.BelveTro;
using Scenes.BaseGameScene;
using Scenes.BuildScene;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

/// <summary>
/// The home island: the player's own buildings, the build HUD, the camera that selects and
/// places buildings, and the cargo ships of the resource bases the player holds.
/// </summary>
public class BuildSceneManager : BaseGameSceneManager
{
	public const string HOME_ISLAND_ID = "1001";

	public new BuildCameraControllerState Camera { get { return cameraState as BuildCameraControllerState; } }

	/// <summary>
	/// Storage of each resource on the island.
	/// </summary>
	public LockableDictionary<string, int> maxResources = new LockableDictionary<string, int>();

	public readonly List<Behaviours.CargoShipBehaviour> CargoShips = new List<Behaviours.CargoShipBehaviour>();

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
		CreateCargoShips();

		Locator.GUI.HUD.LoadHUD("GameScene", GameGUI.HUDsManager.States.Build, true);
		Locator.GUI.HUD.SwitchHUD("GameScene");
		initialized = true;
		return true;
	}

	/// <summary>
	/// A cargo ship flies in for each resource that the held resource bases have accumulated, to
	/// a land point of its own off the island's east shore.
	/// </summary>
	void CreateCargoShips()
	{
		GameObject prefab = Locator.Resources.GetSync<GameObject>("Ships/CargoShip");
		long now = Locator.Timer.ServerTime;
		foreach (string resource in maxResources.Keys)
		{
			int accumulated = resource == "Soft" ? CargoShipsHelper.GetBasesAccumulatedSoft(Locator.Player, now)
				: CargoShipsHelper.GetResourcesBasesAccumulatedResource(Locator.Player, resource, now);
			if (accumulated <= 0)
				continue;
			Transform landPoint = new GameObject("LandPoint_" + resource).transform;
			landPoint.SetParent(CachedTransform);
			landPoint.position = new Vector3(Field.Center.x * 2f + 3f, 0f, 3f + 4f * CargoShips.Count);
			var ship = Utils.Unity.GameObjectUtils.InstantiateObject(prefab, landPoint.localPosition, Vector3.zero, Quaternion.identity, CachedTransform).GetComponent<Behaviours.CargoShipBehaviour>();
			ship.name = "CargoShip_" + resource;
			ship.gameObject.layer = ClientConst.LayersId.ClickableObjectsLayer;
			ship.Init(resource, landPoint, env);
			CargoShips.Add(ship);
		}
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
		foreach (var ship in CargoShips)
			if (ship != null)
				ship.Uninit();
		units.Uninit();
		mapItems.Uninit();
	}
}

namespace Scenes.BuildScene
{
	/// <summary>
	/// Only state of the build scene; it keeps running. It grows the obstacles that are due and
	/// flies the cargo ships until they have gone.
	/// </summary>
	public class BuildSceneStateRegular : BelveTroBaseState<BuildSceneManager>
	{
		public override StateExecuteResult Execute()
		{
			if (BuildingsHelper.GetObstaclesAmountToSpawn(Locator.Player, Locator.Timer.ServerTime) > 0)
				Locator.SharedManager.ExecuteCommand(Locator.Player, "SpawnObstacleCommand", new Shared.Args.BaseCommandArgs());
			Context.CargoShips.RemoveAll(ship => ship == null);
			foreach (var ship in Context.CargoShips.ToArray())
				ship.CustomUpdate();
			return StateExecuteResult.Continue;
		}
	}
}
