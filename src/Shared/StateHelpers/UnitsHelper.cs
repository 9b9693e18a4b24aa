using System.Collections.Generic;
using Shared.DataModels;
using Shared.Definitions;

namespace Shared.StateHelpers
{
    public static class UnitsHelper
    {
        public static int GetUpgradeableUnitLevel(BaseStateModel state, string unitDefId)
        {
            int level;
            return state.UnitsUpgradeLevel.TryGetValue(unitDefId, out level) ? level : 1;
        }

        public static Dictionary<string, int> GetUnitUpgradePrice(PlayerStateModel state, string unitDefId)
        {
            return Locator.Defs.Units[unitDefId].Levels[GetUpgradeableUnitLevel(state, unitDefId) + 1].ResearchCost;
        }

        /// <summary>
        /// A dropship holds as many units as its level's HousingSpace.
        /// </summary>
        public static int GetMaxUnitsInBoat(BuildingModel dropship, UnitDef unit)
        {
            return Locator.Defs.Buildings[dropship.DefId].Levels[dropship.Level].HousingSpace;
        }

        /// <summary>
        /// Soft for every unit still missing from a full boat of this unit; a boat of another unit
        /// is filled anew.
        /// </summary>
        public static Dictionary<string, int> GetReinforcePrice(PlayerStateModel state, BuildingModel dropship, UnitDef unit)
        {
            int have = dropship.UnitsType == unit.DefId ? dropship.UnitsNum : 0;
            int missing = GetMaxUnitsInBoat(dropship, unit) - have;
            var price = new Dictionary<string, int>();
            price["Soft"] = missing * unit.Levels[GetUpgradeableUnitLevel(state, unit.DefId)].TrainingCost;
            return price;
        }

        /// <summary>
        /// Takes the lost units out of the dropships that carry them; false when the dropships
        /// held fewer than were lost.
        /// </summary>
        public static bool ApplyUnitsLossInDropships(PlayerStateModel state, Dictionary<string, int> lostUnits)
        {
            if (lostUnits == null)
                return true;
            foreach (var lost in lostUnits)
            {
                int left = lost.Value;
                foreach (var dropship in BuildingsHelper.GetBuildingsByDefId(state.Island.Buildings, "Platz"))
                {
                    if (left == 0 || dropship.UnitsType != lost.Key)
                        continue;
                    int taken = System.Math.Min(left, dropship.UnitsNum);
                    dropship.UnitsNum -= taken;
                    left -= taken;
                    if (dropship.UnitsNum == 0)
                        dropship.UnitsType = string.Empty;
                }
                if (left > 0)
                    return false;
            }
            return true;
        }
    }
}
