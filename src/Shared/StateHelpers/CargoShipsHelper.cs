using System.Collections.Generic;
using Shared.DataModels;

namespace Shared.StateHelpers
{
    /// <summary>
    /// Income of the resource bases the player holds: soft from every base, a base's boosted
    /// resource from that base, at the hourly rates IslandsGoldIncome sets for the number of bases
    /// held. Each resource is counted from its last collection, or from the capture.
    /// </summary>
    public static class CargoShipsHelper
    {
        static List<GlobalMapIslandDataModel> GetBases(PlayerStateModel state, string res)
        {
            var bases = new List<GlobalMapIslandDataModel>();
            foreach (var island in state.GlobalMap.IslandsData.Values)
            {
                var def = Locator.Defs.GlobalMap.Islands[island.Id];
                if (island.OwnerType == "player" && def.IslandType == "resources" && (res == "Soft" || def.ResourceType == res))
                    bases.Add(island);
            }
            return bases;
        }

        static int GetAccumulated(PlayerStateModel state, string res, long serverTime, bool collect)
        {
            var bases = GetBases(state, res);
            if (bases.Count == 0)
                return 0;
            var income = Locator.Defs.IslandsGoldIncome[bases.Count];
            int perHour = res == "Soft" ? income.SoftPerHour : income.ResourcePerHour;
            double total = 0;
            foreach (var island in bases)
            {
                long from;
                if (!island.CollectTime.TryGetValue(res, out from))
                    from = island.TimedStatus.StartTime;
                total += (serverTime - from) / 3600000.0 * perHour;
                if (collect)
                    island.CollectTime[res] = serverTime;
            }
            return (int)total;
        }

        public static int GetBasesAccumulatedSoft(PlayerStateModel state, long serverTime)
        {
            return GetAccumulated(state, "Soft", serverTime, false);
        }

        public static int GetResourcesBasesAccumulatedResource(PlayerStateModel state, string res, long serverTime)
        {
            return GetAccumulated(state, res, serverTime, false);
        }

        public static void CollectBasesAccumulatedSoft(PlayerStateModel state, long serverTime)
        {
            CollectBasesAccumulatedResource(state, "Soft", serverTime);
        }

        /// <summary>
        /// Adds what fits into storage; the rest is lost.
        /// </summary>
        public static void CollectBasesAccumulatedResource(PlayerStateModel state, string res, long serverTime)
        {
            int amount = System.Math.Min(GetAccumulated(state, res, serverTime, true), BuildingsHelper.GetFreeSpaceForResource(state, res));
            var delta = new Dictionary<string, int>();
            delta[res] = System.Math.Max(0, amount);
            ResourcesHelper.Add(state.Resources, delta);
        }
    }
}
