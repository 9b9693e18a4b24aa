/*
 * Runs a combat unit. Init loads range, attack speed, hit points and damage for the given level,
 * adds one weapon component per weapon ID and subscribes to the scene's destination marker.
 * CustomUpdate then ticks influences, the attack cooldown and every weapon each frame. Damage
 * arrives through the Injure overloads; at zero hit points the unit is flagged destroyed, plays
 * its death sound and effect and raises OnDestroyed, and the battle states read IsDestroyed and
 * IsFreezed to change state. Landing, retreat, deactivation and marker changes reach the state
 * machine as signals, starting from the dropship state. Uninit undoes the subscription, clears
 * influences and disables the hit collider.
 */
using System;
using System.Collections.Generic;
using Behaviours.Projectiles;
using Behaviours.States;
using Behaviours.Weapons;
using Common.Managers;
using Constants;
using FSM.BelveTro;
using Helpers;
using NextGen.Events;
using Shared;
using Shared.Constants;
using Shared.Definitions;
using UnityEngine;
using Utils;
using Utils.Unity;
using Action = System.Action;
using Random = UnityEngine.Random;

namespace Behaviours
{
    public class BattleUnitBehaviour : BaseUnitBehaviour, IAttacker, IAttackable
    {
        #region Components

        /// <summary>
        /// One component per weapon ID passed to AddWeapons, in the same order.
        /// </summary>
        public BaseWeaponBehaviour[] Weapons { get; protected set; }
        /// <summary>
        /// The first weapon added; Freeze and Unfreeze act on this weapon only.
        /// </summary>
        public BaseWeaponBehaviour CurrentWeapon { get; protected set; }

        #endregion

        #region Events

        public GameEventAction<LaunchProjectileEventArgs> OnLaunchProjectile;
        public GameEventAction OnLandingStarted;
        public GameEventAction<BattleUnitBehaviour> OnDestroyed;
        public GameEventAction<BattleUnitBehaviour> OnRetreated;

        #endregion

        #region Properties

        public InfluenceManager Influence
        {
            get { return influence; }
        }

        /// <summary>
        /// Created only when Init runs with forCombat, so it stays null for display-only units.
        /// </summary>
        protected InfluenceManager influence;
        
        public FlareProjectileBehaviour DestinationMarker { get; set; }
        public IAttackable AttackTarget { get; set; }
        
        public List<Vector3> LandingPoints { get; protected set; }
        
        public FFP Damage { get; protected set; }
        public FFP AttackStartDistance { get; protected set; }
        public FFP AttackPositionDistance { get; protected set; }
        public FFP AttackSpeed { get; protected set; }
        public bool CanAttackOnMoving { get; protected set; }
        
        public FFP CurrentHP { get; protected set; }
        public FFP MaxHP { get; protected set; }
        public FFP AttackTimeout { get; set; }
        
        public bool IsDestroyed
        {
            get { return isDestroyed; }
        }

        public bool IsRetreated
        {
            get { return isRetreated; }
        }
        
        public bool IsLanded
        {
            get { return isLanded; }
        }
        
        public bool IsFreezed { get; protected set; }
        public bool IsAttackable { get; protected set; }
        
        public int BarrelIndex { get; protected set; }

        /// <summary>
        /// Zero when the view has no projectile spawn pivots, otherwise one barrel per pivot.
        /// </summary>
        public int BarrelAmount
        {
            get { return View.ProjectileSpawnPivot == null ? 0 : View.ProjectileSpawnPivot.Length; }
        }

        public bool IsHealNeed
        {
            // True only for a living unit below full health, for example 80 of 100 hit points.
            get { return !IsDestroyed && CurrentHP < MaxHP; }
        }
        
        protected bool isDestroyed;
        protected bool isRetreated;
        protected bool isLanded;
        protected ProgressBar hpBar;
        protected SphereCollider injureCollider;
        protected Transform viewCachedTransform;
        protected GameObject hpBarPrefab;

        #endregion

        #region Public
        
        /// <summary>
        /// Combat setup happens only when forCombat is true; otherwise the unit keeps no weapons,
        /// hit points or landing list and loses its navigation agent.
        /// </summary>
        public void Init(UnitDef unitDef, int level, CombatContext env, GameObject hpBarPrefab, bool forCombat = true)
        {
            // CreateUnitView instantiates this prefab, so it has to be stored before the view is
            // built.
            this.hpBarPrefab = hpBarPrefab;
            base.Init(unitDef, level, env);

            if (forCombat)
            {
                IsAttackable = true;

                influence = new InfluenceManager();
                influence.Init(this);
                AddWeapons(UnitDef.Weapons);

                AttackStartDistance = UnitDef.MaxAttackRange;
                AttackPositionDistance = UnitDef.AttackRange;
                AttackSpeed = UnitDef.AttackSpeed;
                // A unit can fire while moving only when the two ranges differ: max range 8 with
                // attack range 6 gives true, 6 and 6 gives false.
                CanAttackOnMoving = AttackStartDistance != AttackPositionDistance;

                // Level indexes UnitDef.Levels directly, so it must be a valid index into that
                // list.
                UnitLevelDef def = UnitDef.Levels[level];
                // Units start at full health for their level.
                CurrentHP = MaxHP = def.Hitpoints;
                Damage = def.Damage;

                LandingPoints = new List<Vector3>();
                AttackTimeout = 0;

                isDestroyed = false;
                isLanded = false;
                
                if (IsAttackable)
                {
                    // A 0.5 radius sphere added at runtime gives the unit a body for hits.
                    injureCollider = gameObject.AddComponent<SphereCollider>();
                    injureCollider.radius = 0.5f;
                }

                // Removed again in Uninit.
                sceneManager.DestinationMarker.Changed += DestinationMarkerChanged;
            }
            else
            {
                NavigationAgentBehaviour navAgent = GetComponent<NavigationAgentBehaviour>();
                Destroy(navAgent);
            }
        }

        /// <summary>
        /// Parents the bar to the unit, places it at the view's HPBarPivot or 1.5 units above the
        /// unit, and turns it toward the camera.
        /// </summary>
        public override void CreateUnitView()
        {
            base.CreateUnitView();

            GameObject soldierHPBar = Instantiate(hpBarPrefab);
            hpBar = soldierHPBar.GetComponent<ProgressBar>();
            hpBar.Init();
            hpBar.CachedTransform.parent = CachedTransform;
            hpBar.CachedTransform.position = View.HPBarPivot != null
                ? View.HPBarPivot.position
                : CachedTransform.position + Vector3.up * 1.5f;
            GeometryUtils.FaceCamera(hpBar.CachedTransform, sceneManager.Camera);
        }

        /// <summary>
        /// The first weapon becomes CurrentWeapon; an empty list gives an empty array and sets no
        /// weapon.
        /// </summary>
        public virtual void AddWeapons(IList<string> defIDs)
        {
            Weapons = new BaseWeaponBehaviour[defIDs.Count];
            for (int i = 0; i < defIDs.Count; i++)
            {
                string defID = defIDs[i];
                WeaponDef def = Locator.Defs.Weapons[defID];
                // The component type is found by name: the namespace "Behaviours.Weapons." joined
                // with the def's Behaviour string, so the def must name a class in that namespace
                // that derives from BaseWeaponBehaviour.
                Type type = Type.GetType("Behaviours.Weapons." + def.Behaviour);
                BaseWeaponBehaviour weapon = (BaseWeaponBehaviour) gameObject.AddComponent(type);
                weapon.Init(defID, Level, Env, this);
                Weapons[i] = weapon;
                // Keeps the first weapon as current; later ones do not replace it.
                CurrentWeapon = CurrentWeapon ?? weapon;
            }
        }

        protected override void InitStateMachine()
        {
            base.InitStateMachine();

            fsm.RegisterState(FSMStateID.BattleUnitIdle, typeof(BattleUnitStateIdle));
            fsm.RegisterState(FSMStateID.BattleUnitInDropship, typeof(BattleUnitStateInDropship));
            fsm.RegisterState(FSMStateID.BattleUnitLanding, typeof(BattleUnitStateLanding));
            fsm.RegisterState(FSMStateID.BattleUnitDied, typeof(BattleUnitStateDied));
            fsm.RegisterState(FSMStateID.BattleUnitRetreat, typeof(BattleUnitStateRetreat));

            fsm.RegisterState(FSMStateID.BattleUnitDecision, typeof(BattleUnitStateDecision));
            fsm.RegisterState(FSMStateID.BattleUnitMoveToTarget, typeof(BattleUnitStateMoveToTarget));
            fsm.RegisterState(FSMStateID.BattleUnitMoveAndAttack, typeof(BattleUnitStateMoveAndAttack));

            // Units start inside the dropship and leave that state when StartLanding sends
            // LandingStarted.
            fsm.SetStartState(FSMStateID.BattleUnitInDropship);
        }

        public override void CustomUpdate()
        {
            base.CustomUpdate();
            // Until initialization finishes, only the base update runs.
            if (!initialized) return;
            
            if (influence != null)
            {
                influence.Update();
            }

            // Counts down only while positive, so it can end slightly below zero; 0.1 left with a
            // 0.3 frame delta leaves -0.2.
            if (AttackTimeout > 0)
            {
                AttackTimeout -= Env.time.deltaTime;
            }

            if (Weapons != null)
            {
                Weapons.ForEach(x => { x.CustomUpdate(); });
            }
        }

        public override void Uninit()
        {
            // Must match the subscription made in Init so a removed unit no longer gets marker
            // signals.
            sceneManager.DestinationMarker.Changed -= DestinationMarkerChanged;
            if (Influence != null)
            {
                Influence.Clear();
            }
            if (injureCollider != null)
            {
                injureCollider.enabled = false;
            }
            base.Uninit();
        }

        /// <summary>
        /// Needs a combat Init, which creates LandingPoints, and a created view, which provides
        /// hpBar.
        /// </summary>
        public void StartLanding(Vector3 shorePoint, Vector3 finalPoint)
        {
            gameObject.SetActive(true);
            isLanded = true;
            // LandingPoints gets two entries per call, the shore point and then the final point.
            LandingPoints.Add(shorePoint);
            
            CachedTransform.position = shorePoint;
            // Flattening the random point from the unit sphere keeps the landing spot within one
            // unit of finalPoint on the ground plane, so units do not stack on one spot.
            Vector3 randomPosition = Env.random.insideUnitSphere;
            randomPosition.y = 0f;
            LandingPoints.Add(finalPoint + randomPosition);

            fsm.SendSignal(FSMSignalID.LandingStarted);
            EventsManager.Dispatch(OnLandingStarted);
            
            GeometryUtils.FaceCamera(View.CachedTransform, sceneManager.Camera);
            GeometryUtils.FaceCamera(hpBar.CachedTransform, sceneManager.Camera);
        }

        /// <summary>
        /// Heals by amount, capped at MaxHP: 90 of 100 plus 20 gives 100; a destroyed unit is not
        /// revived.
        /// </summary>
        public void LeachLife(IAttackable target, FFP amount)
        {
            if (isDestroyed)
            {
                return;
            }

            CurrentHP += amount;
            CurrentHP = CurrentHP.Clamp(0, MaxHP);

            hpBar.SetPercent(CurrentHP / MaxHP);
        }
        
        public void IncrementBarrelIndex()
        {
            if (View.ProjectileSpawnPivot != null)
            {
                // Cycles through the barrels: with 3 pivots the index runs 0, 1, 2, 0.
                BarrelIndex = (BarrelIndex + 1) % View.ProjectileSpawnPivot.Length;
            }
        }
        #region IAttackable

        public Vector3 InjurePosition { get { return CachedTransform.position; } }

        /// <summary>
        /// Applies freeze or smoke influences first, then life leech for the weapon's owner, and
        /// only then any instant damage; a weapon with zero instant damage still applies the first
        /// two.
        /// </summary>
        public void Injure(BaseWeaponBehaviour weapon)
        {
            if (isDestroyed || !IsAttackable)
            {
                return;
            }

            WeaponDef weaponDef = weapon.WeaponDef;
            WeaponLevelDef weaponLevelDef = weapon.WeaponLevelDef;

            if (weaponDef.Freeze || weaponDef.Smoke)
            {
                influence.AddInfluence(weapon, new BaseInfluence(BaseInfluence.Effect.Continuous, weaponDef, weaponLevelDef, Env));
            }

            if (weaponLevelDef.LifeLeach > 0)
            {
                // The leech heals the weapon's owner through LeachLife; it does not change the
                // damage dealt to this unit.
                weapon.Owner.LeachLife(this, weaponLevelDef.LifeLeach);
            }

            if (weaponLevelDef.DamageInstant == 0)
            {
                return;
            }

            Injure(weaponLevelDef.DamageInstant);
        }
        
        /// <summary>
        /// Clamping keeps hit points in 0..MaxHP: 30 hit points hit for 50 gives 0 and destroys the
        /// unit. Once isDestroyed is set, later hits return early, so OnDestroyed is raised once
        /// per Init.
        /// </summary>
        public void Injure(FFP damage)
        {
            if (isDestroyed || !IsAttackable)
            {
                return;
            }

            CurrentHP -= damage;
            CurrentHP = CurrentHP.Clamp(0, MaxHP);

            if (CurrentHP == 0)
            {
                CurrentHP = 0;
                isDestroyed = true;
                
                if (UnitDef.DieSound.Count > 0)
                {
                    // Picks one of the def's death sounds at random.
                    string dieSoundId = UnitDef.DieSound[Env.random.Range(0, UnitDef.DieSound.Count)];
                    Locator.Sounds.PlaySnappedSound(CachedTransform, dieSoundId, "Battle", true);
                }

                if (!string.IsNullOrEmpty(UnitDef.DieEffect))
                {
                    sceneManager.FXs.SpawnFX(UnitDef.DieEffect, Position, null, true);
                }                
                EventsManager.Dispatch(OnDestroyed, this);
            }

            // Runs for both surviving and killed units, so the bar also shows an empty state at
            // death.
            hpBar.SetPercent(CurrentHP / MaxHP);
        }
                
        /// <summary>
        /// Pauses the current weapon, navigation and view animation; the battle states break out of
        /// their update while IsFreezed is set.
        /// </summary>
        public void Freeze()
        {
            IsFreezed = true;
            CurrentWeapon.Freeze();
            NavAgent.Freeze();
            View.Pause();
        }

        public void Unfreeze()
        {
            IsFreezed = false;
            CurrentWeapon.Unfreeze();
            NavAgent.Unfreeze();
            View.Resume();
        }
        
        public Transform GetMissileSourcePosition(WeaponDef weaponDef)
        {
            if (View.ProjectileSpawnPivot != null)
            {
                // Projectiles spawn from the current barrel; with no pivots they spawn at the unit
                // itself.
                return View.ProjectileSpawnPivot[BarrelIndex];
            }

            return CachedTransform;
        }

        #endregion
        
        public void Deactivate()
        {
            fsm.SendSignal(FSMSignalID.Deactivate);
        }
        public void Retreat()
        {
            // Retreating units move twice as fast; calling Retreat again doubles the speed again.
            MoveSpeed *= 2;
            fsm.SendSignal(FSMSignalID.Retreat);
        }

        public void RetreatCompleted()
        {
            // Hides the unit and marks it retreated before telling listeners.
            gameObject.SetActive(false);
            isRetreated = true;
            EventsManager.Dispatch(OnRetreated, this);
        }

        /// <summary>
        /// Called by the scene's marker Changed event; BattleUnitBaseBattleState turns the signal
        /// into a switch to the decision state.
        /// </summary>
        public void DestinationMarkerChanged(object sender, System.EventArgs args)
        {
            this.DestinationMarker = sceneManager.DestinationMarker.Value;
            fsm.SendSignal(FSMSignalID.DestinationMarkerChanged);
        }

        #endregion
    }
}
