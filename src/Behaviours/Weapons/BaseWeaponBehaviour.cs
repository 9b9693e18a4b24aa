using System;
using NextGen.Events;
using Shared.Definitions;
using UnityEngine;
using Utils;

namespace Behaviours.Weapons
{
	/// <summary>
	/// A weapon of a building, unit or ship: its def at the owner's level and its target. Each
	/// StartAttack asks for a shot, fired at the next CustomUpdate once the weapon has reloaded
	/// (its level's time between hits); a frozen weapon neither reloads nor fires.
	/// </summary>
	public class BaseWeaponBehaviour : CachedBehaviour
	{
		public WeaponDef WeaponDef { get; protected set; }
		public WeaponLevelDef WeaponLevelDef { get; protected set; }
		public ProjectileDef ProjectileDef { get; protected set; }
		public IAttacker Owner { get; protected set; }
		public CombatContext Env { get; protected set; }
		public IAttackable TargetObject { get; set; }
		public Vector3 TargetPosition { get; set; }
		public bool Attacking { get; protected set; }
		public bool Frozen { get; protected set; }

		/// <summary>
		/// The projectile a shot sends off; null for a weapon that hits without one.
		/// </summary>
		public virtual Type ProjectileType
		{
			get { return null; }
		}

		FFP reload = 0;

		public void Init(string weaponDefId, int level, CombatContext env, IAttacker owner)
		{
			base.Init();
			WeaponDef = Locator.Defs.Weapons[weaponDefId];
			WeaponLevelDef = WeaponDef.Levels[Mathf.Min(level, WeaponDef.Levels.Count)];
			Locator.Defs.Projectiles.TryGetValue(weaponDefId, out var projectile);
			ProjectileDef = projectile;
			Env = env;
			Owner = owner;
		}

		public virtual void CustomUpdate()
		{
			if (Frozen)
				return;
			if (reload > 0)
				reload -= Env.time.deltaTime;
			if (!Attacking || reload > 0)
				return;
			Attacking = false;
			reload = WeaponLevelDef.TimeBetweenHitsMS / 1000f;
			Fire();
		}

		/// <summary>
		/// A shot at the target: a unit's or tower's OnLaunchProjectile, or else the battle scene,
		/// sends its projectile off.
		/// </summary>
		protected virtual void Fire()
		{
			var args = new LaunchProjectileEventArgs { Weapon = this, Target = TargetObject, TargetPoint = TargetPosition };
			var unit = Owner as BattleUnitBehaviour;
			var tower = Owner as ArmedBuildingBehaviour;
			if (unit != null)
				EventsManager.Dispatch(unit.OnLaunchProjectile, args);
			else if (tower != null)
				EventsManager.Dispatch(tower.OnLaunchProjectile, args);
			else
				Locator.ScenesSwitcher.GetScene<BattleSceneManager>().LaunchProjectile(args);
		}

		public virtual void StartAttack()
		{
			Attacking = true;
		}

		public virtual void StopAttack()
		{
			Attacking = false;
		}

		public virtual void Freeze()
		{
			Frozen = true;
		}

		public virtual void Unfreeze()
		{
			Frozen = false;
		}
	}

	public class LaunchProjectileEventArgs : EventArgs
	{
		public BaseWeaponBehaviour Weapon;
		public IAttackable Target;
		public Vector3 TargetPoint;
	}
}
