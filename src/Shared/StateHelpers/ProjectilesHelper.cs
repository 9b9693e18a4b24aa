/*
 * Reads the player's research level for a weapon and the price of that weapon's next research.
 */
using System.Collections.Generic;
using Shared.DataModels;

namespace Shared.StateHelpers
{
    public static class ProjectilesHelper
    {
        public static int GetUpgradeableProjectileLevel(BaseStateModel state, string weaponDefId)
        {
            int level;
            // An unresearched weapon counts as level 1, the same default ResearchProcess uses.
            return state.WeaponUpgradeLevel.TryGetValue(weaponDefId, out level) ? level : 1;
        }

        public static Dictionary<string, int> GetWeaponUpgradePrice(PlayerStateModel state, string weaponDefId)
        {
            return Locator.Defs.Weapons[weaponDefId].Levels[GetUpgradeableProjectileLevel(state, weaponDefId) + 1].ResearchCost;
        }
    }
}
