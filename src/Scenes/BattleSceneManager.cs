using System.Collections.Generic;
using Behaviours;
using Behaviours.Weapons;
using FSM.BelveTro;
using GameGUI.HUD;
using Scenes.BaseGameScene;
using Scenes.BattleScene;
using Shared.Args;
using UnityEngine;
using Utils;

/// <summary>
/// The battle scene: an opponent's island attacked by the player's dropships and battleship. After
/// the prepare time the battle starts and its timer runs down. It is won when the headquarters or
/// every building that can be attacked is destroyed; it is lost when the time is up, after a
/// retreat, or when no unit ashore fights on and no dropship left can be paid. The result then
/// shows in DialogBattleWinLoose.
/// </summary>
public class BattleSceneManager : BaseGameSceneManager
{
	/// <summary>
	/// How far inland from the shore cell the landed units walk.
	/// </summary>
	public const float LANDING_DEPTH = 1.5f;

	readonly List<BaseProjectileBehaviour> projectiles = new List<BaseProjectileBehaviour>();

	/// <summary>
	/// The seconds left of the prepare time, then of the battle.
	/// </summary>
	public FFP Timer { get; set; }
	public bool InBattle { get; set; }
	public bool IsVictory { get; set; }

	public HUDBattleScene HUD
	{
		get { return Locator.GUI.HUD.Current as HUDBattleScene; }
	}

	public override bool Init(SceneInitArgs args)
	{
		cameraState = new BattleCameraControllerState();
		base.Init(args);
		Locator.Camera.AddState("IslandCamera", cameraState, true);
		Locator.Camera.SwitchState("IslandCamera");
		mapItems = new GameObject("MapItems").AddComponent<BaseMapItemsManager>();
		units = new GameObject("Units").AddComponent<BattleUnitsManager>();
		mapItems.Init(TargetData, env);
		units.Init(TargetData, env);
		units.PostInit();
		foreach (var building in mapItems.Buildings.Values)
			if (building is ArmedBuildingBehaviour)
				((ArmedBuildingBehaviour)building).OnLaunchProjectile += LaunchProjectile;
		foreach (var dropship in units.Dropships.Values)
			foreach (var unit in dropship.Units)
				unit.OnLaunchProjectile += LaunchProjectile;
		CreateLandingArea();

		Locator.GUI.HUD.LoadHUD("GameScene", GameGUI.HUDsManager.States.Battle, true);
		Locator.GUI.HUD.SwitchHUD("GameScene");
		initialized = true;
		return true;
	}

	protected override void InitStateMachine()
	{
		base.InitStateMachine();
		fsm.RegisterState(FSMStateID.BattleScenePrepare, typeof(BattleScenePrepare), true);
		fsm.RegisterState(FSMStateID.BattleSceneBattle, typeof(BattleSceneBattle), true);
		fsm.RegisterState(FSMStateID.BattleSceneRetreat, typeof(BattleSceneRetreat), true);
		fsm.RegisterState(FSMStateID.BattleSceneWin, typeof(BattleSceneWin), true);
		fsm.RegisterState(FSMStateID.BattleSceneEnd, typeof(BattleSceneEnd), true);
		fsm.SetStartState(FSMStateID.BattleScenePrepare);
	}

	/// <summary>
	/// The shore cells a dropship lands on: the free cells of the island's edge that the
	/// battleship's dock faces (x = 0), the cells of the landing grid.
	/// </summary>
	void CreateLandingArea()
	{
		var grid = Field.Island.IslandGrid;
		int layer = LayerMask.NameToLayer(ClientConst.Layers.IslandGrid.ToString());
		for (TerrainCell cell = Field.GetCell(0, 0); cell != null; cell = Field.GetCell(0, cell.Y + 1))
		{
			if (Field.GetObjectOnTile(cell) != null)
				continue;
			var area = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<LandingArea>("Shore_0_" + cell.Y, grid.transform);
			area.Cell = cell;
			area.gameObject.layer = layer;
			area.tag = ClientConst.Tags.LandingArea.ToString();
			area.transform.position = BaseTerrainField.GetObjectPosition(cell, 1);
			area.gameObject.AddComponent<BoxCollider>();
		}
		grid.HideGrids();
	}

	/// <summary>
	/// The projectile of a weapon's shot, sent off from where its owner fires; the scene steps it
	/// until its states are done.
	/// </summary>
	public void LaunchProjectile(LaunchProjectileEventArgs args)
	{
		BaseWeaponBehaviour weapon = args.Weapon;
		var go = new GameObject(weapon.WeaponDef.DefId);
		go.transform.SetParent(CachedTransform);
		go.transform.position = weapon.Owner.GetMissileSourcePosition(weapon.WeaponDef).position;
		var projectile = (BaseProjectileBehaviour)go.AddComponent(weapon.ProjectileType);
		projectile.Init(weapon, weapon.Owner, args.Target, args.TargetPoint, env);
		projectiles.Add(projectile);
	}

	protected override void Update()
	{
		base.Update();
		projectiles.RemoveAll(projectile => projectile == null);
		foreach (var projectile in projectiles.ToArray())
			projectile.CustomUpdate();
	}

	int LandingCost(DropshipBehaviour dropship)
	{
		return Locator.Defs.Units[dropship.UnitsType].Energy * dropship.Units.Count;
	}

	/// <summary>
	/// Sends the dropship to the shore cell, paid with the battleship's energy (its units' energy
	/// each); false when the battle is not on, it has landed, or it cannot be paid.
	/// </summary>
	public bool Land(string platzId, TerrainCell cell)
	{
		DropshipBehaviour dropship;
		if (!InBattle || !units.Dropships.TryGetValue(platzId, out dropship) || dropship.IsLanded
			|| !units.Battleship.SpendEnergy(LandingCost(dropship)))
			return false;
		Vector3 shore = BaseTerrainField.GetObjectPosition(cell, 1);
		dropship.Land(shore, shore + (Field.Center - shore).normalized * LANDING_DEPTH);
		return true;
	}

	/// <summary>
	/// The battle starts: the defences hear it and its timer runs.
	/// </summary>
	public void StartBattle()
	{
		Timer = Locator.Defs.Common.BattleTimeS;
		InBattle = true;
		RaiseBattleStarted();
	}

	/// <summary>
	/// Runs the timer down by the time, on the HUD too; true while time is left.
	/// </summary>
	public bool CountDown(FFP time)
	{
		Timer -= time;
		HUD.UpdateBattleTimer();
		return Timer > 0;
	}

	public void Retreat()
	{
		fsm.SendSignal(FSMSignalID.RetreatRequested);
	}

	/// <summary>
	/// The units sent ashore that still fight: neither dead nor retreated.
	/// </summary>
	public List<BattleUnitBehaviour> UnitsAshore
	{
		get
		{
			var ashore = new List<BattleUnitBehaviour>();
			foreach (var dropship in units.Dropships.Values)
				if (dropship.IsLanded)
					foreach (var unit in dropship.Units)
						if (!unit.IsDestroyed && !unit.IsRetreated)
							ashore.Add(unit);
			return ashore;
		}
	}

	/// <summary>
	/// The headquarters, or every building that can be attacked, is destroyed.
	/// </summary>
	public bool IsDefenceDestroyed
	{
		get
		{
			bool standing = false;
			foreach (var building in mapItems.Buildings.Values)
			{
				if (building.IsDestroyed && building is HQBuildingBehaviour)
					return true;
				standing |= building.IsAttackable && !building.IsDestroyed;
			}
			return !standing;
		}
	}

	/// <summary>
	/// No unit ashore fights on and no dropship left can be paid.
	/// </summary>
	public bool IsArmyDestroyed
	{
		get
		{
			foreach (var dropship in units.Dropships.Values)
				if (!dropship.IsLanded && LandingCost(dropship) <= units.Battleship.Energy)
					return false;
			return UnitsAshore.Count == 0;
		}
	}

	/// <summary>
	/// The fighting stops: buildings and units stand down, the HUD's controls go off, and the
	/// result shows.
	/// </summary>
	public void EndBattle()
	{
		InBattle = false;
		foreach (var building in mapItems.Buildings.Values)
			building.Deactivate();
		foreach (var unit in UnitsAshore)
			unit.Deactivate();
		HUD.DeactivateControls();
		Locator.GUI.Dialogs.ShowDialogSync<GameGUI.Dialogs.BattleWinLoose.DialogBattleWinLoose>(HUD).Init(GetResult());
	}

	/// <summary>
	/// What EndBattleCommand is told: the target, the result, the units killed by type, and the
	/// share of its hit points each damaged building lost.
	/// </summary>
	public BattleResultArgs GetResult()
	{
		var target = Locator.Player.BattleTarget;
		var result = new BattleResultArgs
		{
			TargetId = TargetData.GlobalMapIslandDefId,
			TargetType = TargetData.IslandType,
			OpponentId = target != null ? target.OpponentId : string.Empty,
			OpponentType = TargetData.OwnerType,
			OpponentName = TargetData.Owner.Name,
			IsVictory = IsVictory,
			LostUnits = new Dictionary<string, int>()
		};
		foreach (var dropship in units.Dropships.Values)
			foreach (var unit in dropship.Units)
				if (unit.IsDestroyed)
				{
					int lost;
					result.LostUnits.TryGetValue(dropship.UnitsType, out lost);
					result.LostUnits[dropship.UnitsType] = lost + 1;
				}
		foreach (var building in mapItems.Buildings.Values)
			if (building.IsAttackable && building.CurrentHP < building.MaxHP)
				result.MapItemsDamage[building.Id] = 1f - (float)(building.CurrentHP / building.MaxHP);
		return result;
	}

	public override void Uninit()
	{
		base.Uninit();
		units.Uninit();
		mapItems.Uninit();
	}
}
