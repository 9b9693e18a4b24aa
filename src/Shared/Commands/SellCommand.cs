/*
 * Removes a building from the home island by id, refusing the headquarter and any id not present,
 * and fires a state-changed event for it on success.
 */
using Common;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;

namespace Shared.Commands {
    /// <summary>
    /// Takes a building off the home island; the headquarter stays.
    /// </summary>
    public class SellCommand : BaseCommand {

        public const string COMMAND_NAME = "SellCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            string buildingId = (args as BuildingCommandArgs).BuildingId;
            // Remove both tests and deletes, and the Headquarter check runs first, so that
            // building is never removed.
            if (buildingId == "Headquarter" || !state.Island.Buildings.Remove(buildingId)) {
                return CommandExecutionResult.Error("Building " + buildingId + " can't be sold");
            }
            Locator.SharedEvents.FireBuildingChangedEvent(SLEvents.StateChanged, buildingId);
            return CommandExecutionResult.Done();
        }
    }
}
