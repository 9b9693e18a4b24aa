/*
 * Arithmetic on resource dictionaries keyed by resource name, plus the player's stock, storage
 * limit and spending. Absent keys count as 0 throughout. Add does not cap at storage, so callers
 * such as CargoShipsHelper limit the amount first.
 */
using System;
using System.Collections.Generic;
using Shared.DataModels;

namespace Shared.StateHelpers
{
    public static class ResourcesHelper
    {
        /// <summary>
        /// Adds delta into target, key by key.
        /// </summary>
        public static void Add(Dictionary<string, int> target, Dictionary<string, int> delta)
        {
            // A null delta adds nothing.
            if (delta == null)
                return;
            foreach (var kvp in delta)
            {
                int current;
                // TryGetValue leaves current at 0 for a new key, so adding Soft 50 to an empty
                // target yields Soft 50.
                target.TryGetValue(kvp.Key, out current);
                target[kvp.Key] = current + kvp.Value;
            }
        }

        public static void Mul(Dictionary<string, int> target, float k)
        {
            // Keys are copied first because writing to the dictionary while enumerating its Keys
            // throws. The cast truncates toward zero, so 5 * 0.3 gives 1.
            foreach (var key in new List<string>(target.Keys))
                target[key] = (int)(target[key] * k);
        }

        public static Dictionary<string, int> ToHardPrice(int hard)
        {
            var price = new Dictionary<string, int>();
            // BaseProcess skip prices and InAppPurchaseService credits are built here as Hard-only
            // dictionaries.
            price["Hard"] = hard;
            return price;
        }

        /// <summary>
        /// The hard currency a price is worth: hard as it is, 1 for every started 100 of any other
        /// resource.
        /// </summary>
        public static int ToHard(Dictionary<string, int> price)
        {
            int hard = 0;
            foreach (var kvp in price)
                hard += kvp.Key == "Hard" ? kvp.Value : (kvp.Value + 99) / 100;
            return hard;
        }

        public static int GetResource(PlayerStateModel state, string res)
        {
            int amount;
            state.Resources.TryGetValue(res, out amount);
            return amount;
        }

        /// <summary>
        /// Storage of a resource: the MaxStoredResource of every building. Hard currency has no
        /// limit.
        /// </summary>
        public static int GetMaxResource(PlayerStateModel state, string res)
        {
            if (res == "Hard")
                return int.MaxValue;
            int max = 0;
            // Every building on the home island counts, whatever its process state.
            foreach (var building in state.Island.Buildings.Values)
            {
                var levelDef = Locator.Defs.Buildings[building.DefId].Levels[building.Level];
                int amount;
                if (levelDef.MaxStoredResource.TryGetValue(res, out amount))
                    max += amount;
            }
            return max;
        }

        public static bool IsResourceAvailable(PlayerStateModel state, string res)
        {
            // False when no building stores the resource; always true for Hard.
            return GetMaxResource(state, res) > 0;
        }

        public static bool HaveResources(PlayerStateModel state, Dictionary<string, int> cost)
        {
            // An empty cost is always affordable.
            foreach (var kvp in cost)
                if (GetResource(state, kvp.Key) < kvp.Value)
                    return false;
            return true;
        }

        public static Dictionary<string, int> GenerateResourceErrors(PlayerStateModel state, Dictionary<string, int> cost)
        {
            var missing = new Dictionary<string, int>();
            foreach (var kvp in cost)
            {
                int have = GetResource(state, kvp.Key);
                if (have < kvp.Value)
                    missing[kvp.Key] = kvp.Value - have;
            }
            return missing;
        }

        /// <summary>
        /// Spends the cost when the player has all of it; false and nothing spent otherwise.
        /// </summary>
        public static bool SpendResourcesAccepted(PlayerStateModel state, Dictionary<string, int> cost, bool fireEvent)
        {
            // The whole cost is checked first, so a failure spends nothing.
            if (!HaveResources(state, cost))
                return false;
            foreach (var kvp in cost)
                state.Resources[kvp.Key] = GetResource(state, kvp.Key) - kvp.Value;
            if (fireEvent)
                Locator.SharedEvents.FireEvent(Constants.SLEvents.PlayerResources, null);
            return true;
        }

        public static void ChangeMoney(PlayerStateModel state, int soft, int hard)
        {
            var delta = new Dictionary<string, int>();
            // Both keys are written even when zero, and negative amounts are subtracted without
            // any check against the stock.
            delta["Soft"] = soft;
            delta["Hard"] = hard;
            Add(state.Resources, delta);
            Locator.SharedEvents.FireEvent(Constants.SLEvents.PlayerResources, null);
        }
    }
}
