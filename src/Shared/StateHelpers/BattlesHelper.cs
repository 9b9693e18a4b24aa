using System.Collections.Generic;
using Shared.DataModels;

namespace Shared.StateHelpers
{
    public static class BattlesHelper
    {
        public static void AddHistory(PlayerStateModel state, string islandId, long timeMs, string eventType, AssaultModel assault)
        {
            state.GlobalMap.History[state.GetNextItemId.ToString()] = new GlobalMapHistoryModel
            {
                IslandId = islandId,
                Time = timeMs,
                EventType = eventType,
                Assault = assault
            };
        }

        /// <summary>
        /// An attack costs what the player's level sets.
        /// </summary>
        public static Dictionary<string, int> GetAttackCost(PlayerStateModel state)
        {
            return Locator.Defs.PlayerLevels[state.Level].AttackCost;
        }

        /// <summary>
        /// One hard for every attacking unit the home island destroyed.
        /// </summary>
        public static int GetRewardForAttackOnHomeBase(AssaultModel assault)
        {
            int reward = 0;
            foreach (var unit in assault.Units.Values)
                reward += unit.Destroyed;
            return reward;
        }
    }
}
