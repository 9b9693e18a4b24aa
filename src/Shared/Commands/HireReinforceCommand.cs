/*
 * Checks for an idle "Platz" building and a unit def, spends the reinforce price, then sets the
 * dropship's unit type and count and fires a StateChanged building event.
 */
using Common;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;

namespace Shared.Commands {
    /// <summary>
    /// Fills an idle dropship with the chosen unit up to its capacity, for the units' training
    /// price in soft.
    /// </summary>
    public class HireReinforceCommand : BaseCommand {

        public const string COMMAND_NAME = "HireReinforceCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            BuildingModel dropship;
            UnitDef unit = args.GetString("unitDefId").ToUnitDef();
            if (!state.Island.Buildings.TryGetValue(args.GetString("buildingID"), out dropship) || dropship.DefId != "Platz" || unit == null
                || dropship.State.Id != BuildingStatuses.Idle) {
                return CommandExecutionResult.Error("Dropship can't be reinforced");
            }
            // The price is spent before the dropship changes, so a refused spend leaves its units
            // as they were.
            if (!ResourcesHelper.SpendResourcesAccepted(state, UnitsHelper.GetReinforcePrice(state, dropship, unit), true)) {
                return CommandExecutionResult.Error("Unable to spend accepted resources");
            }
            dropship.UnitsType = unit.DefId;
            // The count is set to the full capacity for this unit, not added to the current one,
            // and the unit type is overwritten, so units of another type aboard are replaced.
            dropship.UnitsNum = UnitsHelper.GetMaxUnitsInBoat(dropship, unit);
            Locator.SharedEvents.FireBuildingChangedEvent(SLEvents.StateChanged, dropship.Id);
            return CommandExecutionResult.Done();
        }
    }
}
