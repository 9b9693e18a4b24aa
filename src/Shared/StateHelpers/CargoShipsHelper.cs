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

        static long CollectedAt(GlobalMapIslandDataModel island, string res)
        {
            long from;
            if (!island.CollectTime.TryGetValue(res, out from))
                from = island.TimedStatus.StartTime;
            return from;
        }

        static int GetAccumulated(PlayerStateModel state, string res, long serverTime)
        {
            var bases = GetBases(state, res);
            if (bases.Count == 0)
                return 0;
            var income = Locator.Defs.IslandsGoldIncome[bases.Count];
            int perHour = res == "Soft" ? income.SoftPerHour : income.ResourcePerHour;
            double total = 0;
            foreach (var island in bases)
                total += (serverTime - CollectedAt(island, res)) / 3600000.0 * perHour;
            return (int)total;
        }

        public static int GetBasesAccumulatedSoft(PlayerStateModel state, long serverTime)
        {
            return GetAccumulated(state, "Soft", serverTime);
        }

        public static int GetResourcesBasesAccumulatedResource(PlayerStateModel state, string res, long serverTime)
        {
            return GetAccumulated(state, res, serverTime);
        }

        public static void CollectBasesAccumulatedSoft(PlayerStateModel state, long serverTime)
        {
            CollectBasesAccumulatedResource(state, "Soft", serverTime);
        }

        /// <summary>
        /// Adds what fits into storage; the rest stays at the bases for the next collection, each
        /// base's collection time moving on by the share taken.
        /// </summary>
        public static void CollectBasesAccumulatedResource(PlayerStateModel state, string res, long serverTime)
        {
            int accumulated = GetAccumulated(state, res, serverTime);
            int amount = System.Math.Max(0, System.Math.Min(accumulated, BuildingsHelper.GetFreeSpaceForResource(state, res)));
            foreach (var island in GetBases(state, res))
            {
                long from = CollectedAt(island, res);
                island.CollectTime[res] = accumulated == 0 ? serverTime : from + (long)((serverTime - from) * ((double)amount / accumulated));
            }
            var delta = new Dictionary<string, int>();
            delta[res] = amount;
            ResourcesHelper.Add(state.Resources, delta);
        }
    }
}
