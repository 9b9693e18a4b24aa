/*
 * Runs a building that carries weapons. Init reads the attack radii from the definition and hooks
 * the scene's battle-start event. Weapon components are created only after the view reports it has
 * loaded. CustomUpdate and Uninit reach every weapon, while Freeze and Unfreeze reach only the
 * current one. Targets come from a physics sphere query bounded by the max radius and filtered by
 * the min radius. The barrel index picks which view pivot a shot leaves from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
using NextGen.Events;
using Shared;
using Behaviours.Weapons;

namespace Behaviours {

	public class ArmedBuildingBehaviour : MapBuildingBehaviour, IAttacker {

        public GameEventAction<LaunchProjectileEventArgs> OnLaunchProjectile;

        /// <summary>
        /// The max range of the attack. 
        /// </summary>
        public float MaxAttackRadius { get; protected set; }

        /// <summary>
        /// The min range of the attack. 
        /// </summary>
        public float MinAttackRadius { get; protected set; }

        public BattleUnitBehaviour AttackTarget { get; set; }
        public BaseWeaponBehaviour[] Weapons { get; protected set; }
        public BaseWeaponBehaviour CurrentWeapon { get; protected set; }
        public new Views.ToweredBuildingViewController View { get { return base.view as Views.ToweredBuildingViewController; } }
		/// <summary>
		/// Index into View.ProjectileSpawnPivot of the barrel that fires next; IncrementBarrelIndex
		/// advances it.
		/// </summary>
		public int BarrelIndex { get; protected set; }
		/// <summary>
		/// Zero when the view has no spawn pivots; otherwise one barrel per pivot.
		/// </summary>
		public int BarrelAmount { get { return View.ProjectileSpawnPivot == null ? 0 : View.ProjectileSpawnPivot.Length; } }
		
		public override void Init (Shared.DataModels.BuildingModel building, CombatContext env) {
			base.Init(building, env);

			// Stays empty until AddWeapons runs on view load, so CustomUpdate and Uninit loop over
			// nothing rather than a null array before then.
			Weapons = new BaseWeaponBehaviour[0];

			MinAttackRadius = Def.MinAttackRadius;
			MaxAttackRadius = Def.MaxAttackRadius;

			// Unsubscribed in Uninit; the handler turns the scene's battle start into an FSM signal.
			Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().OnBattleStarted += BattleStarted;
		}
		
		/// <summary>
		/// Weapons are added here rather than in Init, so they exist only after the view has
		/// loaded. Subclasses that read CurrentWeapon must call this base first.
		/// </summary>
		protected override void OnViewLoaded () {
			base.OnViewLoaded();
			AddWeapons(Def.Weapons);
		}

		public void IncrementBarrelIndex() {
			if (View.ProjectileSpawnPivot != null) {
				// Wraps around: with three pivots the index goes 0, 1, 2, 0. Without pivots it
				// stays where it is.
				BarrelIndex = (BarrelIndex + 1) % View.ProjectileSpawnPivot.Length;
			}
		}
		
		public override void Uninit ()
		{
			// Weapon components and the battle-start handler exist only after a successful Init, so
			// an uninitialized building skips them.
			if (initialized) {
				foreach (var weapon in Weapons)
					weapon.Uninit();
				Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().OnBattleStarted -= BattleStarted;
			}
			
			base.Uninit();
		}
		
		public void ShowAttackRadius() {
			// The range is shown only while the inherited radius field is null, so a repeated
			// selection does not call it again.
			if (radius == null) {
				ShowAttackRadius(Def.MinAttackRadius, Def.MaxAttackRadius);
			} 
		}

		public override bool Select()
		{
			ShowAttackRadius();

			return base.Select();
		}
		
		public override void UnSelect ()
		{
			HideAttackRadius();
			base.UnSelect();
		}
		
		/// <summary>
		/// Replaces Weapons with one component per definition ID, each added to this game object.
		/// The component class is looked up by name as Behaviours.Weapons.&lt;Behaviour&gt; from
		/// the weapon def, and each weapon is initialised with this building's level and context.
		/// </summary>
		public virtual void AddWeapons(IList<string> defIDs) {
			Weapons = new BaseWeaponBehaviour[defIDs.Count];
			for (int i = 0; i < defIDs.Count; i++) {
				string weaponID = defIDs[i];
				var weaponDef = Locator.Defs.Weapons[weaponID];
				var weaponBehaviourType = Type.GetType("Behaviours.Weapons." + weaponDef.Behaviour);
				var weaponBehaviour = (BaseWeaponBehaviour)gameObject.AddComponent(weaponBehaviourType);
				weaponBehaviour.Init(weaponID, Level, Env, this);
				Weapons[i] = weaponBehaviour;

				// ?? keeps the first weapon added as current, even when AddWeapons runs again.
				CurrentWeapon = CurrentWeapon ?? weaponBehaviour;
			}
		}
		
		public override ClientConst.UpgradeProperty[] GetUpgradeWindowProperties() {
			
			var properties = new List<ClientConst.UpgradeProperty>();
			properties.Add(ClientConst.UpgradeProperty.Health);
			properties.Add(ClientConst.UpgradeProperty.DamagePerSecond);
			properties.Add(ClientConst.UpgradeProperty.Exp);
			
			return properties.ToArray();
		}

		public override ClientConst.InfoProperty[] GetInfoWindowProperties() {
			
			var properties = new List<ClientConst.InfoProperty>();
			properties.Add(ClientConst.InfoProperty.Health);
			properties.Add(ClientConst.InfoProperty.DamagePerSecond);

			return properties.ToArray();
		}

		public override string[] ScoutSceneTooltipInfo {
			get {
				var list = new List<string>(base.ScoutSceneTooltipInfo);
				var buildingDef = Shared.ConfigCompactAccess.ToBuildingDef(Model.DefId);
				// The DPS figure comes from the first weapon listed for the building, at the
				// model's current level.
				var weaponLevelDef = Shared.ConfigCompactAccess.ToWeaponDef(buildingDef.Weapons[0]).Levels[Model.Level];
				list.Add("DPS " + Shared.ConfigCompactAccess.GetDamagePerSecond(weaponLevelDef));
				return list.ToArray();
			}
		}
		
		protected override void InitStateMachine() {
			base.InitStateMachine();
			
			fsm.RegisterState(FSM.BelveTro.FSMStateID.BuildingBuilding, typeof(States.BuildingStateBuilding), true);
			fsm.RegisterState(FSM.BelveTro.FSMStateID.BuildingUpgrade, typeof(States.BuildingStateUpgrade), true);
			fsm.RegisterState(FSM.BelveTro.FSMStateID.BuildingIdle, typeof(States.ArmedBuildingStateIdle), true);
			fsm.RegisterState(FSM.BelveTro.FSMStateID.BuildingAttack, typeof(States.ArmedBuildingStateAttack), true);
			
			// Upgrading takes precedence over constructing; a building in neither state starts
			// idle.
			if (IsUpgrading)
				fsm.SetStartState(FSM.BelveTro.FSMStateID.BuildingUpgrade, null);
			else if (IsConstructing)
				fsm.SetStartState(FSM.BelveTro.FSMStateID.BuildingBuilding, null);
			else
				fsm.SetStartState(FSM.BelveTro.FSMStateID.BuildingIdle, null);
		}
		
		public override void CustomUpdate ()
		{
			base.CustomUpdate();
			Weapons.ForEach(x => x.CustomUpdate());
		}
		
		protected override void CreateView()
		{
			// The view lives on a child object named View at the building's origin. OnViewLoaded
			// is attached before view.Init, so a load reported during Init is not missed.
			view = new GameObject("View").AddComponent<Views.ToweredBuildingViewController>();
			view.transform.parent = gameObject.transform;
			view.transform.localPosition = Vector3.zero;
			view.transform.FaceCamera(cameraState);
			view.transform.localScale = Vector3.one;
			view.OnViewLoaded += OnViewLoaded;
			view.Init(Def, MapSize, false, false);
			view.SetSkinNormal(Level);
		}

		public virtual BattleUnitBehaviour NearestAttackableUnit
		{
			get
			{
				// Returns the first collider from the overlap that is alive and outside the min
				// radius, in the order the query yields them, not sorted by distance. Height is
				// ignored: with MinAttackRadius 3 the limit is 9, so a unit at offset (2, 5, 2)
				// has a squared flat distance of 8 and is skipped.
				foreach (Collider unitCollider in Env.phys.OverlapSphere(Position, MaxAttackRadius, ClientConst.LayersId.UnitsLayerMask))
				{
					BattleUnitBehaviour target = unitCollider.GetComponent<BattleUnitBehaviour>();

					if (target.IsDestroyed)
						continue;

					Vector3 vectorToTarget = target.Position - Position;
					vectorToTarget.y = 0;

					if (vectorToTarget.sqrMagnitude >= (MinAttackRadius*MinAttackRadius))
						return target;
				}

				return null;
			}
		}
		
		public override void Freeze()
		{
			base.Freeze();
			CurrentWeapon.Freeze();
		}
		
		public override void Unfreeze()
		{
			base.Unfreeze();
			CurrentWeapon.Unfreeze();
		}

		/// <summary>
		/// The weapon def is not consulted. The current barrel pivot is returned, or the building's
		/// own transform when the view has no pivots.
		/// </summary>
		public virtual Transform GetMissileSourcePosition(Shared.Definitions.WeaponDef weaponDef)
		{
			return View.ProjectileSpawnPivot != null ? View.ProjectileSpawnPivot[BarrelIndex] : CachedTransform;
		}
		
		/// <summary>
		/// Adds amount to HP, clamps the result to 0..MaxHP and refreshes the HP bar. For example,
		/// 90 of 100 HP plus 25 gives 100 and a full bar. It does nothing once the building is
		/// destroyed.
		/// </summary>
		public void LeachLife(IAttackable target, FFP amount)
		{
			if (isDestroyed)
				return;

			CurrentHP += amount;
			CurrentHP = CurrentHP.Clamp(0, MaxHP);
			hpBar.SetPercent((float)(CurrentHP / MaxHP), false);
		}

		public virtual void BattleStarted(object sender, EventArgs args)
		{
			fsm.SendSignal(FSM.BelveTro.FSMSignalID.BattleStarted);
		}

    }
}
