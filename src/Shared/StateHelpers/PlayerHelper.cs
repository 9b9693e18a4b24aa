using System;
using Shared.DataModels;

namespace Shared.StateHelpers
{
    public static class PlayerHelper
    {
        /// <summary>
        /// PlayerLevels[L].Exp is the experience that completes level L; what is left over counts
        /// toward the next one. The top level keeps its experience.
        /// </summary>
        public static void AddExperience(PlayerStateModel state, int xp)
        {
            state.Experience += xp;
            var levels = Locator.Defs.PlayerLevels;
            while (levels.ContainsKey(state.Level + 1) && state.Experience >= levels[state.Level].Exp)
            {
                state.Experience -= levels[state.Level].Exp;
                state.Level++;
            }
        }

        public static void ChangeVP(PlayerStateModel state, int delta)
        {
            state.VictoryPoints = Math.Max(0, state.VictoryPoints + delta);
        }

        public static long ToUnixTime(DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }
    }
}
