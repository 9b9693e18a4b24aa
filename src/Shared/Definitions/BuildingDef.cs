/*
 * Describes a building type: its size on the map, obstacle size, attack ranges, weapons, clear
 * cost and loot. Its per-level rows hold build times, requirements, costs, production and storage.
 * Lock is passed on to every collection the def holds: BuildingDef locks the base class first and
 * then its own three collections.
 */
using System;
using Common.Levels;

namespace Shared.Definitions
{
	public class BuildingDef : LevelsCSVDef<BuildingLevelDef>
	{
		public string DefId = String.Empty;
		public string Behaviour = String.Empty;
		public int MapW;
		public int MapH;
		public int ObstacleW;
		public int ObstacleH;
		public bool ChainBuild;
		public bool CanBeAttacked;
		public float MinAttackRadius;
		public float MaxAttackRadius;
		/// <summary>
		/// Each collection starts empty, so a def whose data leaves it unset still has an empty
		/// table, not null.
		/// </summary>
		public LockableList<string> Weapons = new LockableList<string>();
		public LockableDictionary<string, int> ClearCost = new LockableDictionary<string, int>();
		public LockableDictionary<string, int> LootCount = new LockableDictionary<string, int>();

		public override void Lock()
		{
			base.Lock();
			Weapons.Lock();
			ClearCost.Lock();
			LootCount.Lock();
		}
	}

	public class BuildingLevelDef : SimpleCSVDef
	{
		public int BuildTimeS;
		public int BuildTimeM;
		public int BuildTimeH;
		public int BuildTimeD;
		public int MinLabLevel;
		public int HeadquarterLevel;
		public int Hitpoints;
		public int HousingSpace;
		public int StartingEnergy;
		public int XpGain;
		public int DefenceValue;
		public int ProtectedResourcesPercent;
		public string ViewModelPlayer = String.Empty;
		public LockableDictionary<string, int> BuildCost = new LockableDictionary<string, int>();
		public LockableDictionary<string, int> ResearchCost = new LockableDictionary<string, int>();
		public LockableDictionary<string, int> ResourcesPerHour = new LockableDictionary<string, int>();
		public LockableDictionary<string, int> ResourcesMax = new LockableDictionary<string, int>();
		public LockableDictionary<string, int> MaxStoredResource = new LockableDictionary<string, int>();

		/// <summary>
		/// Locks the level's five collections. Because ReadFields replaces these fields with new
		/// unlocked collections, a level read that way stays unlocked until Lock runs.
		/// </summary>
		public override void Lock()
		{
			BuildCost.Lock();
			ResearchCost.Lock();
			ResourcesPerHour.Lock();
			ResourcesMax.Lock();
			MaxStoredResource.Lock();
		}
	}
}
