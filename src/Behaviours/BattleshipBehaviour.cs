using System;
using System.Collections.Generic;
using Behaviours.Weapons;
using NextGen.Events;
using Shared.DataModels;
using Shared.Definitions;
using UnityEngine;
using Utils;

namespace Behaviours
{
	/// <summary>
	/// The battleship at its dock: the weapons of the island's Battleship building at their research
	/// levels, and the energy (its level's starting energy) that pays for shots and landings. A
	/// shot costs its weapon's energy, one more for each shot that weapon has fired.
	/// </summary>
	public class BattleshipBehaviour : CachedFSMBehaviour, IAttacker
	{
		public GameEventAction OnEnergyChanged;
		public GameEventAction<string> OnLaunchProjectile;

		public Dictionary<string, int> AvailableProjectiles { get; protected set; }
		public int Energy { get; protected set; }
		public BaseWeaponBehaviour[] Weapons { get; protected set; }
		public BaseWeaponBehaviour CurrentWeapon { get; protected set; }
		public int BarrelIndex { get { return 0; } }
		public int BarrelAmount { get { return 1; } }

		readonly Dictionary<string, int> shots = new Dictionary<string, int>();

		/// <summary>
		/// The weapons of the Battleship building at their research levels.
		/// </summary>
		public void Init(Dictionary<string, BuildingModel> islandBuildings, Dictionary<string, int> weaponUpgradeLevel, CombatContext env)
		{
			AvailableProjectiles = new Dictionary<string, int>();
			foreach (var building in islandBuildings.Values)
			{
				if (building.DefId != "Battleship")
					continue;
				BuildingDef def = Locator.Defs.Buildings[building.DefId];
				Energy = def.Levels[building.Level].StartingEnergy;
				foreach (string weapon in def.Weapons)
				{
					int level;
					AvailableProjectiles[weapon] = weaponUpgradeLevel.TryGetValue(weapon, out level) ? level : 1;
				}
			}
			Init(env);
			var weapons = new List<BaseWeaponBehaviour>();
			foreach (var projectile in AvailableProjectiles)
			{
				var weapon = (BaseWeaponBehaviour)gameObject.AddComponent(Type.GetType("Behaviours.Weapons." + Locator.Defs.Weapons[projectile.Key].Behaviour));
				weapon.Init(projectile.Key, projectile.Value, env, this);
				weapons.Add(weapon);
			}
			Weapons = weapons.ToArray();
		}

		public int GetWeaponNeedEnergy(string weaponId)
		{
			int fired;
			shots.TryGetValue(weaponId, out fired);
			return Locator.Defs.Weapons[weaponId].Energy + fired;
		}

		/// <summary>
		/// The weapon the next tap fires; false when its shot costs more than the energy left.
		/// </summary>
		public bool SelectProjectile(string weaponId)
		{
			if (GetWeaponNeedEnergy(weaponId) > Energy)
				return false;
			foreach (var weapon in Weapons)
				if (weapon.WeaponDef.DefId == weaponId)
					CurrentWeapon = weapon;
			return true;
		}

		/// <summary>
		/// Fires the selected weapon at the point for its energy; false when none is selected or
		/// the shot cannot be paid.
		/// </summary>
		public bool Launch(Vector3 point)
		{
			if (CurrentWeapon == null)
				return false;
			string weaponId = CurrentWeapon.WeaponDef.DefId;
			int need = GetWeaponNeedEnergy(weaponId);
			if (need > Energy)
				return false;
			int fired;
			shots.TryGetValue(weaponId, out fired);
			shots[weaponId] = fired + 1;
			CurrentWeapon.TargetObject = null;
			CurrentWeapon.TargetPosition = point;
			CurrentWeapon.StartAttack();
			EventsManager.Dispatch(OnLaunchProjectile, weaponId);
			SpendEnergy(need);
			return true;
		}

		/// <summary>
		/// Takes the amount from the energy; false, taking nothing, when there is less.
		/// </summary>
		public bool SpendEnergy(int amount)
		{
			if (amount > Energy)
				return false;
			Energy -= amount;
			EventsManager.Dispatch(OnEnergyChanged);
			return true;
		}

		public override void CustomUpdate()
		{
			base.CustomUpdate();
			foreach (var weapon in Weapons)
				weapon.CustomUpdate();
		}

		public Transform GetMissileSourcePosition(WeaponDef weaponDef)
		{
			return CachedTransform;
		}

		public void LeachLife(IAttackable target, FFP amount)
		{
		}
	}
}
