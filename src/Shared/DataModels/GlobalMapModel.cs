/*
 * Holds the player's view of the global map: who holds each island, a log of map events, chest
 * rewards, and trade islands with their contracts. The classes are plain data. Each constructor
 * creates its collections empty, so a newly built model has no null dictionaries. Rewards and a
 * history entry's Assault stay null until set.
 */
using System.Collections.Generic;

namespace Shared.DataModels
{
	public class GlobalMapModel
	{
		/// <summary>
		/// Keyed by island id; ResourceBase.GetBuildings reads an island here to check its owner
		/// type.
		/// </summary>
		public Dictionary<string, GlobalMapIslandDataModel> IslandsData;
		public Dictionary<string, GlobalMapHistoryModel> History;
		public Dictionary<string, int> Chests;		// chest island id -> hard reward
		public Dictionary<string, GlobalMapTradeIslandModel> TradeIslands;

		public GlobalMapModel()
		{
			IslandsData = new Dictionary<string, GlobalMapIslandDataModel>();
			History = new Dictionary<string, GlobalMapHistoryModel>();
			Chests = new Dictionary<string, int>();
			TradeIslands = new Dictionary<string, GlobalMapTradeIslandModel>();
		}
	}

	/// <summary>
	/// Who holds one island of the map. OwnerType is "npc", "pvp" or "player".
	/// </summary>
	public class GlobalMapIslandDataModel
	{
		public string Id;
		public int Level;
		public int OpponentChangedTimes;
		public string OwnerId;
		public string OwnerName;
		public string OwnerType;
		public string PlacementId;
		public BattleRewardsModel Rewards;
		/// <summary>
		/// Starts as an empty process state, so its Id is null and both times are zero until a
		/// status is set.
		/// </summary>
		public ProcessStateModel TimedStatus;
		public Dictionary<string, long> CollectTime;	// resource -> last collection by cargo ship, ms

		public GlobalMapIslandDataModel()
		{
			TimedStatus = new ProcessStateModel();
			CollectTime = new Dictionary<string, long>();
		}
	}

	public class BattleRewardsModel
	{
		public int VictoryPoints;
		public Dictionary<string, int> Resources;
		public float LootFactor;

		public BattleRewardsModel()
		{
			Resources = new Dictionary<string, int>();
		}
	}

	/// <summary>
	/// EventType is "attacked", "defeated", "scout", "trade" or "islandLost"; Time in ms.
	/// </summary>
	public class GlobalMapHistoryModel
	{
		public bool Looked;
		public string EventType;
		public long Time;
		public string IslandId;
		public AssaultModel Assault;
	}

	/// <summary>
	/// One attack on the player's home island.
	/// </summary>
	public class AssaultModel
	{
		public string AttackerName;
		public int AttackerVP;
		public int AttackerLevel;
		public int VPDecreaseCount;
		public bool IsRewardClaimed;
		public Dictionary<string, AssaultUnitModel> Units;
		public Dictionary<string, int> RaidedResources;

		public AssaultModel()
		{
			Units = new Dictionary<string, AssaultUnitModel>();
			RaidedResources = new Dictionary<string, int>();
		}
	}

	public class AssaultUnitModel
	{
		public string DefId;
		public int Landed;
		public int Destroyed;
	}

	public class GlobalMapTradeIslandModel
	{
		/// <summary>
		/// Contracts of one trade island by contract id, each with a time in ms and a reward of
		/// resources.
		/// </summary>
		public Dictionary<string, GlobalMapTradeContractModel> Contracts;

		public GlobalMapTradeIslandModel()
		{
			Contracts = new Dictionary<string, GlobalMapTradeContractModel>();
		}
	}

	public class GlobalMapTradeContractModel
	{
		public long TimeMS;
		public Dictionary<string, int> Reward;

		public GlobalMapTradeContractModel()
		{
			Reward = new Dictionary<string, int>();
		}
	}
}
