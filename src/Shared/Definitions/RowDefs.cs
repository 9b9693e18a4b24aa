/*
 * Row types of the CSV tables. SimpleCSVDef.Parse fills each public field from the header column
 * of the same name, and a dictionary or list field from its span of columns. The Lock overrides
 * freeze those collections once a row is complete.
 */
using System;

namespace Shared.Definitions
{
	public class ProjectileDef : SimpleCSVDef
	{
		public string DefId = String.Empty;
		public string ProjectileView = String.Empty;
	}

	/// <summary>
	/// A building a new player starts with, on the home island.
	/// </summary>
	public class DefaultBuildingDef : SimpleCSVDef
	{
		public string Id = String.Empty;
		public string DefId = String.Empty;
		public int X;
		public int Y;
		public int Level;
	}

	public class InAppPurchaseDef : SimpleCSVDef
	{
		public string ProductId = String.Empty;
		public int Hard;			// hard currency the pack credits
	}

	public class IslandGoldIncomeDef : SimpleCSVDef
	{
		public int IslandsNum;
		public int SoftPerHour;		// per resource base held
		public int ResourcePerHour;	// of a base's boosted resource
	}

	public class PlayerLevelDef : SimpleCSVDef
	{
		public int Level;
		public int Exp;
		/// <summary>
		/// Keys come from the second name row of the column span. BattlesHelper.GetAttackCost
		/// returns this dictionary for the player's current level.
		/// </summary>
		public LockableDictionary<string, int> AttackCost = new LockableDictionary<string, int>();

		/// <summary>
		/// Parse sets a new dictionary in place of the initial one, so Lock only takes effect when
		/// it runs after Parse.
		/// </summary>
		public override void Lock()
		{
			AttackCost.Lock();
		}
	}

	public class TradeIslandDef : SimpleCSVDef
	{
		public string Id = String.Empty;
	}

	public class TradeContractDef : SimpleCSVDef
	{
		public string Id = String.Empty;
		public int ShipLevel;
		public int Weight;
		public int TimeS;
		public LockableDictionary<string, int> Reward = new LockableDictionary<string, int>();

		public override void Lock()
		{
			Reward.Lock();
		}
	}

	public class NPCRewards : SimpleCSVDef
	{
		public int NPCLevel;
	}

	public class GlobalMapZoneDef : SimpleCSVDef
	{
		public string Id = String.Empty;
		public int Observatory;
	}

	public class GlobalMapIslandViewDef : SimpleCSVDef
	{
		public string Id = String.Empty;
		public int Width;
		public int Height;
		/// <summary>
		/// Indexed [x][y]. An empty cell leaves this empty array in place.
		/// </summary>
		public bool[][] BuildGridCells = new bool[0][];
	}
}
