using System;
using System.Collections.Generic;
using Shared.Definitions;
using UnityEngine;
using Utils;

namespace Behaviours
{
	/// <summary>
	/// Base of the battle units: their def and level, view and navigation agent.
	/// </summary>
	public class BaseUnitBehaviour : CachedFSMBehaviour
	{
		protected BaseGameSceneManager sceneManager;

		public UnitDef UnitDef { get; protected set; }
		public int Level { get; protected set; }
		public FFP MoveSpeed { get; set; }
		public Views.UnitViewController View { get; protected set; }
		public Views.UnitViewData ViewData { get; protected set; }
		public NavigationAgentBehaviour NavAgent { get; protected set; }

		public void Init(UnitDef def, int level, CombatContext env)
		{
			UnitDef = def;
			Level = level;
			sceneManager = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();
			NavAgent = GetComponent<NavigationAgentBehaviour>();
			ViewData = new Views.UnitViewData();
			Init(env);
			CreateUnitView();
		}

		public virtual void CreateUnitView()
		{
			View = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<Views.UnitViewController>("View", CachedTransform);
		}
	}

	/// <summary>
	/// Moves a unit along a path; tells when it has arrived.
	/// </summary>
	public class NavigationAgentBehaviour : CachedBehaviour
	{
		public event Action<NavigationAgentBehaviour> OnDestinationReached;

		public List<Vector3> Path { get; private set; }
		public bool Frozen { get; private set; }

		public void ForcePath(List<Vector3> path)
		{
			Path = path;
		}

		public void Freeze()
		{
			Frozen = true;
		}

		public void Unfreeze()
		{
			Frozen = false;
		}

	}

	/// <summary>
	/// A landing craft with the units of one Platz.
	/// </summary>
	public class DropshipBehaviour : CachedFSMBehaviour
	{
		public NextGen.Events.GameEventAction<DropshipBehaviour> OnLandingStarted;

		public List<BattleUnitBehaviour> Units { get; protected set; }
		public bool IsLanded { get; protected set; }
		public string UnitsType { get; protected set; }
		public string PlatzId { get; protected set; }
	}

	/// <summary>
	/// The player's battleship at its dock, with the weapons its level and research allow.
	/// </summary>
	public class BattleshipBehaviour : CachedFSMBehaviour
	{
		public NextGen.Events.GameEventAction OnEnergyChanged;
		public NextGen.Events.GameEventAction<string> OnLaunchProjectile;

		public Dictionary<string, int> AvailableProjectiles { get; protected set; }
		public int Energy { get; protected set; }

		/// <summary>
		/// The weapons of the Battleship building at their research levels.
		/// </summary>
		public void Init(Dictionary<string, Shared.DataModels.BuildingModel> islandBuildings, Dictionary<string, int> weaponUpgradeLevel, CombatContext env)
		{
			AvailableProjectiles = new Dictionary<string, int>();
			foreach (var building in islandBuildings.Values)
			{
				if (building.DefId != "Battleship")
					continue;
				foreach (string weapon in Locator.Defs.Buildings[building.DefId].Weapons)
				{
					int level;
					AvailableProjectiles[weapon] = weaponUpgradeLevel.TryGetValue(weapon, out level) ? level : 1;
				}
			}
			Init(env);
		}
	}
}

namespace Behaviours.Weapons
{
	/// <summary>
	/// A weapon of a building, unit or ship: its def at the owner's level, its target, and whether
	/// it is attacking.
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

	public class ArtilleryWeapon : BaseWeaponBehaviour { }
	public class FlareWeapon : BaseWeaponBehaviour { }
	public class MedkitWeapon : BaseWeaponBehaviour { }
	public class FreezeWeapon : BaseWeaponBehaviour { }
	public class MineWeapon : BaseWeaponBehaviour { }
	public class BulletWeapon : BaseWeaponBehaviour { }
	public class FlamethrowerWeapon : BaseWeaponBehaviour { }
	public class HealWeapon : BaseWeaponBehaviour { }
}
