using Shared.DataModels;

namespace Shared.StateHelpers
{
    public static class GlobalMapHelper
    {
        public static void AddOrUpdateIsland(PlayerStateModel state, GlobalMapIslandDataModel island)
        {
            state.GlobalMap.IslandsData[island.Id] = island;
        }

        /// <summary>
        /// Another opponent can be asked for on a known island the player does not hold.
        /// </summary>
        public static bool CanChangeIslandOpponent(GlobalMapModel globalMap, string islandId, long serverTime)
        {
            GlobalMapIslandDataModel island;
            return globalMap.IslandsData.TryGetValue(islandId, out island) && island.OwnerType != "player";
        }
    }
}
