/*
 * Runs a building placed on the island grid. The model-based Init copies the grid position and
 * model. The def-based Init then reads the level's hit points and footprint, builds the view, hit
 * box, path obstacle and HP bar, and subscribes to shared level-change events, which Uninit
 * removes again. Weapon hits go through Injure, which applies freeze or smoke influences, life
 * leach and instant damage. At zero HP, Injure marks the building destroyed, swaps its skin,
 * raises OnDestroyed and plays effects. InitStateMachine registers the building states and picks
 * the start state from the model's status.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using FSM.BelveTro;
using NextGen.Events;
using Behaviours.Weapons;
using Common;
using Apex.WorldGeometry;
using Utils;

using static ClientConst;
using Shared.DataModels;
using Shared.Constants;
using Shared.Definitions;
using Shared.StateHelpers;

using CC = Shared.ConfigCompactAccess;

namespace Behaviours {
	public class MapBuildingBehaviour : BuildingBehaviour, IAttackable {

		/// <summary>
		/// Raised through EventsManager each time an attackable, not yet destroyed building is hit
		/// by a weapon, before any damage is applied.
		/// </summary>
		public GameEventAction OnProjectileHit;

		/// <summary>
		/// Raised with this building when HP reaches zero in Injure or when ExplodeExternal runs;
		/// the isDestroyed guard in both paths keeps it from firing a second time.
		/// </summary>
		public GameEventAction<BuildingBehaviour> OnDestroyed;

		/// <summary>
		/// Created in the model-based Init and ticked from CustomUpdate once initialized; it holds
		/// the continuous freeze and smoke effects that weapon hits add, and Uninit clears it.
		/// </summary>
		protected InfluenceManager influence;

		public bool InsideNeighbour {
			get;
			set;
		}

		public InfluenceManager Influence {
			get {
				return influence;
			}
		}

		public FFP CurrentHP { get; protected set; }
		public FFP MaxHP { get; protected set; }

		public int X { get; set; }

		public int Y { get; set; }

		public int MapWidth { get; set; }

		public int MapHeight { get; set; }

		public int ObstacleWidth { get; set; }

		public int ObstacleHeight { get; set; }

		/// <summary>
		/// Larger of the two map dimensions, used as a square footprint for placement checks and
		/// view sizing; e.g. 3 by 2 gives 3.
		/// </summary>
		public int MapSize { get { return Mathf.Max(MapWidth, MapHeight); } }

		public float HalfMapSize { get { return Mathf.Max(MapWidth, MapHeight) * 0.5f; } }
		public int ObstacleSize { get { return Mathf.Max(ObstacleWidth, ObstacleHeight); } }

		/// <summary>
		/// Set only by Injure and ExplodeExternal, and reset in the def-based Init; states read it
		/// through IsDestroyed to move to the died state.
		/// </summary>
		protected bool isDestroyed = false;
		public bool IsDestroyed {
			get { return isDestroyed; }
		}

		public bool IsFreezed { get; protected set; }

		public bool IsAttackable { get; protected set; }

		public Views.BuildingViewData ViewData { get; protected set; }

		protected Views.BuildingViewController view;
		public Views.BuildingViewController View { get { return view; } }

		protected DynamicObstacle obstacle;

		protected Helpers.ProgressBar hpBar;

		protected GameObject radius;

		/// <summary>
		/// Hides the base Position so each move through this type also refreshes the view depth and
		/// requests an obstacle update; a caller holding a BuildingBehaviour reference reaches the
		/// base setter and skips both.
		/// </summary>
		public new Vector3 Position {
			get { return base.Position; }
			set {
				base.Position = value;
				UpdateObstacle();
			}
		}

		/// <summary>
		/// The influence manager, grid coordinates and Model are set before the def-based Init, so
		/// any code it runs that reads them sees this building's data.
		/// </summary>
		public virtual void Init(BuildingModel building, CombatContext env) {
			influence = new InfluenceManager();
			influence.Init(this);

			X = building.Position.X;
			Y = building.Position.Y;

			Model = building;
			Init(building.Id, CC.ToBuildingDef(building.DefId), building.Level, env);
		}

		/// <summary>
		/// Creates the range ring only when none exists, so calls with new radii have no effect
		/// until HideAttackRadius has destroyed the current one.
		/// </summary>
		protected void ShowAttackRadius(float MinAttackRadius, float MaxAttackRadius) {
			if(radius == null) {
				GameObject prefab = Locator.Resources.GetSync<GameObject>("Radius/ArmedBuildingRadius");
				radius = GameObject.Instantiate(prefab);
				radius.name = this.name + "_Radius";
				radius.transform.SetParent(this.transform, false);

				// The prefab is scaled to the outer diameter, and the shader's inner border is a
				// fraction of that scale; e.g. radii 2 and 8 give diameters 4 and 16 and an inner
				// border of 0.5 * 4 / 16 = 0.125.
				float maxDiam = MaxAttackRadius * 2;
				float minDiam = MinAttackRadius * 2;

				radius.transform.localScale = new Vector3(maxDiam, maxDiam, 1);

				Material material = radius.GetComponent<MeshRenderer>().material;
				float innerBorder = 0.5f * (minDiam / maxDiam);

				material.SetFloat("_BorderInner", innerBorder);

			}
		}

		protected void HideAttackRadius() {
			if(radius != null) {
				GameObject.Destroy(radius);
			}
		}

		/// <summary>
		/// Checks the current grid position against the buildings of the target island's owner,
		/// passing MapSize as both width and height.
		/// </summary>
		public bool CanPlace {
			get {
				BaseGameSceneManager scene = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();
				TargetIsland targetIsland = scene.TargetData;
				return BuildingsHelper.CanPlace(targetIsland.Owner.Island.Buildings,
					X, Y, MapSize, MapSize, Model, targetIsland.GlobalMapIslandDefId);
			}
		}

		/// <summary>
		/// Reads the level definition for hit points and starts at full HP, then builds the view,
		/// the colliders, the path obstacle and the HP bar in that order.
		/// </summary>
		public override void Init(string id, BuildingDef def, int level, CombatContext env) {

			base.Init(id, def, level, env);
			gameObject.layer = ClientConst.LayersId.BuildingsLayer;

			BuildingLevelDef levelDef;
			// TryGetValue leaves levelDef null for an unknown level; the error is logged without
			// returning.
			def.Levels.TryGetValue(level, out levelDef);
			if(levelDef == null) {
				Logger.Error("Level config of Building: " + def.DefId + " for level " + level + " not found");
			}
			CurrentHP = levelDef.Hitpoints;
			MaxHP = levelDef.Hitpoints;

			isDestroyed = false;

			MapWidth = def.MapW;
			MapHeight = def.MapW;
			ObstacleWidth = def.ObstacleW;
			ObstacleHeight = def.ObstacleH;

			// View data starts with a fixed 180 value and the tower aimed along the shared
			// orientation direction, at the current transform position.
			ViewData = new Views.BuildingViewData(180f);
			ViewData.ForceTowerDirection(ClientConst.ORIENT_DIRECTION);
			ViewData.SetPosition(CachedTransform.position);

			CreateView();

			IsAttackable = def.CanBeAttacked;

			// Setup attackable hitbox
			if(IsAttackable) {
				// Only attackable buildings get this footprint-sized hit box; the obstacle
				// collider below is added for every building.
				BoxCollider colliderB = gameObject.AddComponent<BoxCollider>();
				colliderB.size = new Vector3(MapWidth, 1, MapHeight);
			}

			BoxCollider collider = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<BoxCollider>("Obstacle", CachedTransform);
			// The obstacle box sits on its own child object and is shrunk by 0.1 on each axis;
			// e.g. a 2 by 2 obstacle gets a 1.9 by 1.9 box.
			collider.size = new Vector3(ObstacleWidth - 0.1f, 1, ObstacleHeight - 0.1f);

			obstacle = collider.gameObject.AddComponent<DynamicObstacle>();
			// OnRequest mode means the obstacle refreshes only when UpdateObstacle calls
			// ActivateUpdates, which the Position setter does on each move.
			obstacle.updateMode = DynamicObstacle.UpdateMode.OnRequest;

			GameObject hpBarPrefab = Locator.Resources.GetSync<GameObject>("Misc/HPBar/HPBar");
			GameObject progressBarObj = MonoBehaviour.Instantiate(hpBarPrefab);

			hpBar = progressBarObj.GetComponent<Helpers.ProgressBar>();
			hpBar.Init();
			hpBar.CachedTransform.parent = CachedTransform;
			// The HP bar is parented to the building, raised 2 units above it, then turned toward
			// the camera.
			hpBar.CachedTransform.position = CachedTransform.position + Vector3.up * 2;
			Utils.GeometryUtils.FaceCamera(hpBar.CachedTransform, cameraState);

			// Removed again in Uninit; the handler ignores events that concern other buildings.
			Locator.SharedEvents.OnEvent += OnLevelChanged;
		}

		public override void CustomUpdate() {
			base.CustomUpdate();

			if(initialized) {
				// The influence manager is ticked only after initialization, because the
				// model-based Init creates it.
				influence.Update();
			}
		}

		protected virtual void OnLevelChanged(object sender, SharedEventArgs args) {
			// Shared events reach every subscribed building, so only a BuildingLevelChanged event
			// whose buildingID matches this model swaps the skin to the model's current level.
			if(args.Type == SLEvents.BuildingLevelChanged && (string)args.Args["buildingID"] == this.Model.Id) {
				view.SetSkinNormal(this.Model.Level);
			}
		}

		public void UpdateObstacle() {
			// Depth is the sum of the truncated x and z coordinates; e.g. position (3.7, 0, 2.2)
			// gives 3 + 2 = 5.
			view.SetDepth((int)Position.x + (int)Position.z);
			obstacle.ActivateUpdates(0, false);
		}

		public override void Uninit() {

			// Clears influences and unhooks the shared event handler before the base teardown
			// runs.
			if(Influence != null) {
				Influence.Clear();
			}

			Locator.SharedEvents.OnEvent -= OnLevelChanged;

			base.Uninit();
		}

		protected virtual void CreateView() {
			// The view is a plate view controller on a new child object at the building origin. It
			// is turned toward the scene camera and initialised with the square map size and the
			// scene's IsPlayerScene flag.
			view = new GameObject("View").AddComponent<Views.PlateBuildingViewController>();

			BaseGameSceneManager scene = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();

			Scenes.BaseGameScene.BaseGameCameraControllerState cameraState = scene.Camera;

			view.transform.parent = gameObject.transform;
			view.transform.localPosition = Vector3.zero;

			GeometryUtils.FaceCamera(view.transform, cameraState);

			view.transform.localScale = Vector3.one;
			// OnViewLoaded unsubscribes itself, so it runs once per view.
			view.OnViewLoaded += OnViewLoaded;

			view.Init(Def, MapSize, scene.IsPlayerScene);
			view.SetSkinNormal(Level);
		}

		protected virtual void OnViewLoaded() {
			view.OnViewLoaded -= OnViewLoaded;
		}

		/// <summary>
		/// The deactivated ID reuses the idle state type. The build and upgrade IDs map to real
		/// construction and upgrade states only in the build scene; in other scenes both map to the
		/// battle upgrade state.
		/// </summary>
		protected override void InitStateMachine() {

			base.InitStateMachine();

			fsm.RegisterState(FSMStateID.BuildingIdle, typeof(Behaviours.States.BuildingStateIdle), true);
			fsm.RegisterState(FSMStateID.BuildingDeactivated, typeof(Behaviours.States.BuildingStateIdle), true);
			fsm.RegisterState(FSMStateID.BuildingPreview, typeof(Behaviours.States.BuildingStatePreview), true);
			fsm.RegisterState(FSMStateID.BuildingGlobalUpgrade, typeof(Behaviours.States.BuildingStateGlobalUpgrade), true);
			fsm.RegisterState(FSMStateID.BuildingProduction, typeof(Behaviours.States.BuildingStateProduction), true);
			fsm.RegisterState(FSMStateID.BuildingRepair, typeof(Behaviours.States.BuildingStateRepair), true);
			fsm.RegisterState(FSMStateID.BuildingDied, typeof(Behaviours.States.BuildingStateDied), true);
			if(Locator.ScenesSwitcher.CurrentScene is BuildSceneManager) {
				fsm.RegisterState(FSMStateID.BuildingBuilding, typeof(Behaviours.States.BuildingStateBuilding), true);
				fsm.RegisterState(FSMStateID.BuildingUpgrade, typeof(Behaviours.States.BuildingStateUpgrade), true);
			} else {
				fsm.RegisterState(FSMStateID.BuildingBuilding, typeof(Behaviours.States.BuildingStateBattleUpgrade), true);
				fsm.RegisterState(FSMStateID.BuildingUpgrade, typeof(Behaviours.States.BuildingStateBattleUpgrade), true);
			}			

			// The start state is chosen by priority: upgrade first, then construction, then global
			// upgrade, otherwise idle.
			if(IsUpgrading) {
				fsm.SetStartState(FSMStateID.BuildingUpgrade);
			} else if(IsConstructing) {
				fsm.SetStartState(FSMStateID.BuildingBuilding);
			} else if(IsGlobalBuildingUpgrading) {
				fsm.SetStartState(FSMStateID.BuildingGlobalUpgrade);
			} else {
				fsm.SetStartState(FSMStateID.BuildingIdle);
			}
		}

		/// <summary>
		/// Counts as constructing only with Build status at level 1; Build status at a higher level
		/// is not treated as constructing here.
		/// </summary>
		public bool IsConstructing { get { return Model.State.Id == BuildingStatuses.Build && Model.Level == 1; } }
		public bool IsGlobalBuildingUpgrading { get { return Model.State.Id == BuildingStatuses.GlobalUpgradeBuilding; } }

		#region IAttackable

		public Vector3 InjurePosition {
			get { return CachedTransform.position; }
		}

		/// <summary>
		/// Ignored once destroyed or when not attackable. The hit event fires first. Freeze or
		/// smoke weapons then add a continuous influence, positive life leach goes to the weapon
		/// owner, and only non-zero instant damage reaches Injure(FFP).
		/// </summary>
		public virtual void Injure(Behaviours.Weapons.BaseWeaponBehaviour weapon) {
			if(isDestroyed || !IsAttackable) {
				return;
			}

			EventsManager.Dispatch(OnProjectileHit);

			WeaponDef weaponDef = weapon.WeaponDef;
			WeaponLevelDef weaponLevelDef = weapon.WeaponLevelDef;
			if(weaponDef.Freeze || weaponDef.Smoke) {
				influence.AddInfluence(weapon, new BaseInfluence(BaseInfluence.Effect.Continuous, weaponDef, weaponLevelDef, Env));
			}

			if(weaponLevelDef.LifeLeach > 0) {
				weapon.Owner.LeachLife(this, weaponLevelDef.LifeLeach);
			}

			// Zero damage ends the hit here; negative damage skips the damage effect but still
			// reaches Injure(FFP), where subtracting it raises CurrentHP.
			if(weaponLevelDef.DamageInstant == 0) {
				return;
			} else if(weaponLevelDef.DamageInstant > 0) {
				View.AddDamageFx();
			}

			Injure(weaponLevelDef.DamageInstant);

		}

		/// <summary>
		/// Subtracts the damage. At zero or below, HP is clamped to 0 and the destruction steps run
		/// once. Otherwise the HP bar shows CurrentHP / MaxHP; e.g. 30 of 120 gives 0.25.
		/// </summary>
		public virtual void Injure(FFP damage) {
			if(isDestroyed || !IsAttackable) {
				return;
			}
			CurrentHP -= damage;
			// Destruction triggers at zero HP or below.
			if(CurrentHP <= 0) {
				CurrentHP = 0;
				isDestroyed = true;
				View.SetSkinDestroyed();
				EventsManager.Dispatch(OnDestroyed, this);

				Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().FXs.SpawnFX("Fxs/Explosions/Explosion_Building", this.Position);

				Locator.Sounds.PlayDefaultSound("Building_Destroyed", "Battle");

				// Hiding the bar ends destruction; any later hit returns early on isDestroyed.
				hpBar.gameObject.SetActive(false);
			} else {
				if(damage > 0) {
					View.AddDamageFx();
				}
				hpBar.SetPercent((float)(CurrentHP / MaxHP));
			}
		}

		#endregion

		#region IFreezable

		/// <summary>
		/// Only sets the flag; armed building states read IsFreezed in BeforeAction and skip their
		/// work while it is set.
		/// </summary>
		public virtual void Freeze() {
			IsFreezed = true;
		}

		public virtual void Unfreeze() {
			IsFreezed = false;
		}

		#endregion

		#region IDeactivable

		/// <summary>
		/// Sends a signal instead of changing state directly; armed building states consume it in
		/// BeforeAction and move to the deactivated state.
		/// </summary>
		public void Deactivate() {
			fsm.SendSignal(FSMSignalID.MAP_BUILDING_DEACTIVATE);
		}

		#endregion

		/// <summary>
		/// Destroys the building without damage, with the same steps as the zero-HP branch of
		/// Injure. It returns early if already destroyed and does not check IsAttackable.
		/// </summary>
		public void ExplodeExternal() {
			if(isDestroyed) {
				return;
			}
			CurrentHP = 0;
			isDestroyed = true;
			view.SetSkinDestroyed();
			EventsManager.Dispatch(OnDestroyed, this);
			hpBar.gameObject.SetActive(false);
			Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().FXs.SpawnFX("Fxs/Explosions/Explosion_Building", this.Position);
			Locator.Sounds.PlayDefaultSound("Building_Destroyed", "Battle");
		}

		public override bool Select() {
			if(view != null) {
				view.Highlight();
			}
			return base.Select();
		}

		public override void UnSelect() {
			if(view != null) {
				view.Unhighlight();
			}
			base.UnSelect();
		}

		public override string[] ScoutSceneTooltipInfo {
			get {
				// Reads hit points from the level definition of the model rather than CurrentHP.
				return new string[] { "Health " + CC.ToBuildingDef(Model.DefId).Levels[Model.Level].Hitpoints };
			}
		}

		public override GameGUI.Tooltips.TooltipItemData[] TooltipData {
			get {
				List<GameGUI.Tooltips.TooltipItemData> data = new List<GameGUI.Tooltips.TooltipItemData>();
				// Idle buildings offer info, plus upgrade when canUpgrade allows it at build time;
				// any other status offers speed-up and cancel.
				if(Model.State.Id == BuildingStatuses.Idle) {
					data.Add(new GameGUI.Tooltips.TooltipItemData(GameGUI.Tooltips.TOOL_TYPE.Info, OnInfoClicked));
					if(canUpgrade()) {
						data.Add(new GameGUI.Tooltips.TooltipItemData(GameGUI.Tooltips.TOOL_TYPE.Upgrade, OnUpgradeClicked, false, canUpgrade));
					}
				} else {
					data.Add(new GameGUI.Tooltips.TooltipItemData(GameGUI.Tooltips.TOOL_TYPE.Speedup, OnSpeedupClicked, false));
					data.Add(new GameGUI.Tooltips.TooltipItemData(GameGUI.Tooltips.TOOL_TYPE.Cancel, OnCancelClicked, false, null));
				}

				return data.ToArray();
			}
		}

		public override UpgradeProperty[] GetUpgradeWindowProperties() {
			List<UpgradeProperty> properties = new List<UpgradeProperty>();
			properties.Add(UpgradeProperty.Health);
			properties.Add(UpgradeProperty.Exp);
			return properties.ToArray();
		}

		public override InfoProperty[] GetInfoWindowProperties() {
			List<InfoProperty> properties = new List<InfoProperty>();
			properties.Add(InfoProperty.Health);
			return properties.ToArray();
		}
	}
}
