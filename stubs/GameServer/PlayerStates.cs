// Stand-in for the game server: the state of a new player, built from the content tables.
using System.Collections.Generic;
using Shared.DataModels;
using Shared.Definitions;

namespace GameServer
{
    public static class PlayerStates
    {
        /// <summary>
        /// The default buildings on the home island, the islands of the map with their owners, the
        /// chests of the treasure islands and the contracts of the trade islands.
        /// </summary>
        public static PlayerStateModel CreateNew(DefinitionsHolder defs, string name, long serverTime)
        {
            var state = new PlayerStateModel();
            state.Name = name;
            state.LastTimeSpawnedObstacle = serverTime;
            state.Resources["Soft"] = 1000;
            state.Resources["Wood"] = 500;
            state.Resources["Stone"] = 500;
            state.Resources["Steel"] = 200;
            state.Resources["Hard"] = 100;

            foreach (var item in defs.DefaultBuildings.Values)
            {
                state.Island.Buildings[item.Id] = new BuildingModel
                {
                    Id = item.Id,
                    DefId = item.DefId,
                    Level = item.Level,
                    Position = new IntPointModel { X = item.X, Y = item.Y },
                    State = new ProcessStateModel { Id = "Idle", StartTime = serverTime, EndTime = serverTime }
                };
            }

            foreach (var island in defs.GlobalMap.Islands.Values)
            {
                string owner = island.OwnedByDefault ? "player" : (island.IslandType == "pvp" ? "pvp" : "npc");
                state.GlobalMap.IslandsData[island.Id] = new GlobalMapIslandDataModel
                {
                    Id = island.Id,
                    Level = 1,
                    OwnerId = owner == "player" ? string.Empty : island.Id,
                    OwnerName = owner == "player" ? name : (owner == "pvp" ? "Rival " + island.Id : island.Id),
                    OwnerType = owner,
                    PlacementId = island.FirstPlacementId == string.Empty ? island.Id : island.FirstPlacementId,
                    TimedStatus = new ProcessStateModel { StartTime = serverTime },
                    Rewards = owner == "player" ? null : new BattleRewardsModel { Resources = new Dictionary<string, int>(island.AdditionalRewards) }
                };
                if (island.IslandType == "treasures")
                    state.GlobalMap.Chests[island.Id] = island.ChestCapacity;
            }

            foreach (var islandId in defs.TradeIslands.Keys)
            {
                var tradeIsland = new GlobalMapTradeIslandModel();
                foreach (var contract in defs.TradeContracts)
                    tradeIsland.Contracts[contract.Key] = new GlobalMapTradeContractModel
                    {
                        TimeMS = contract.Value.TimeS * 1000L,
                        Reward = new Dictionary<string, int>(contract.Value.Reward)
                    };
                state.GlobalMap.TradeIslands[islandId] = tradeIsland;
            }
            return state;
        }
    }
}
