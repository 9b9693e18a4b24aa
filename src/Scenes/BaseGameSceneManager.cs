using System;
using System.Collections.Generic;
using Behaviours;
using FSM.BelveTro;
using FXs;
using Scenes.BaseGameScene;
using Shared.DataModels;
using UnityEngine;
using Utils.Physics;
using Utils.Random;
using Utils.Timer;

/// <summary>
/// The island a game scene shows: its owner's state, and what it is on the map.
/// </summary>
public class TargetIsland
{
	public BaseStateModel Owner;
	public string OwnerType;
	public string IslandType;
	public string GlobalMapIslandDefId;
}

/// <summary>
/// A value that tells when it is set.
/// </summary>
public class Observable<T>
{
	T value;

	public event EventHandler Changed;

	public T Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}

/// <summary>
/// Base of the island scenes (build, battle, scout): the island's cells, its camera, its combat
/// context, its buildings and ships, the tooltips and effects, and the scene's state machine.
/// </summary>
public class BaseGameSceneManager : BaseSceneManager
{
	protected BaseGameCameraControllerState cameraState;
	protected BaseMapItemsManager mapItems;
	protected BaseUnitsManager units;
	protected CombatContext env;
	protected BelveTroStateMachine fsm;

	public BaseGameCameraControllerState Camera { get { return cameraState; } }
	public BaseMapItemsManager MapItems { get { return mapItems; } }
	public BaseUnitsManager Units { get { return units; } }
	public TargetIsland TargetData { get; protected set; }
	public BaseTerrainField Field { get; protected set; }
	public FXManager FXs { get; protected set; }
	public TooltipsManager Tooltips { get; protected set; }
	public Observable<FlareProjectileBehaviour> DestinationMarker { get; protected set; }
	public event EventHandler OnBattleStarted;
	public virtual bool IsPlayerScene { get { return false; } }

	/// <summary>
	/// The scene's target comes with its args; the camera state is set by the scene before.
	/// </summary>
	public override bool Init(SceneInitArgs args)
	{
		base.Init(args);
		TargetData = args.Target;
		var islandDef = Locator.Defs.GlobalMap.Islands[TargetData.GlobalMapIslandDefId];
		Field = new BaseTerrainField(Locator.Defs.GlobalMap.IslandsViews[islandDef.Model], CachedTransform);
		FXs = new FXManager();
		DestinationMarker = new Observable<FlareProjectileBehaviour>();

		// The camera looks down at the middle of the island from its rig, which the camera state
		// pans and zooms; the camera shakes in it.
		var rig = new GameObject("CameraRig");
		rig.transform.SetParent(CachedTransform);
		var cameraObject = new GameObject("MainCamera");
		cameraObject.tag = ClientConst.Tags.MainCamera.ToString();
		cameraObject.transform.SetParent(rig.transform);
		var camera = cameraObject.AddComponent<UnityEngine.Camera>();
		cameraObject.transform.rotation = Quaternion.Euler(CAMERA_PITCH, 0f, 0f);
		rig.transform.position = Field.Center - cameraObject.transform.forward * (CAMERA_HEIGHT / Mathf.Sin(CAMERA_PITCH * Mathf.Deg2Rad));
		FXs.CameraShake = cameraObject.AddComponent<CameraShakeFX>();
		FXs.CameraShake.Init();
		Tooltips = new GameObject("Tooltips").AddComponent<TooltipsManager>();
		Tooltips.CachedTransform.SetParent(CachedTransform);
		Tooltips.Init(camera);

		env = new CombatContext(new UnityRandomGenerator(), new UnityTimeProvider(), new UnityPhysics(), cameraState);
		InitStateMachine();
		return true;
	}

	/// <summary>
	/// Tells the island's defences that the battle has started.
	/// </summary>
	protected void RaiseBattleStarted()
	{
		if (OnBattleStarted != null)
			OnBattleStarted(this, EventArgs.Empty);
	}

	const float CAMERA_HEIGHT = 14f;
	const float CAMERA_PITCH = 55f;

	protected virtual void InitStateMachine()
	{
		fsm = new BelveTroStateMachine(this, env);
	}

	protected virtual void Update()
	{
		if (initialized)
			fsm.Update();
	}

	public override void Uninit()
	{
		if (fsm != null)
			fsm.Uninit();
		Locator.Camera.SwitchState(null);
		base.Uninit();
	}
}
