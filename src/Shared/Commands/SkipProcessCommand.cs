/*
 * Ends a home-island building's current process early. It looks up the process object by the
 * building's state id and charges what that process says a skip costs at serverTime. Only after
 * the charge succeeds does it call the process's Finish.
 */
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.Processes;
using Shared.StateHelpers;

namespace Shared.Commands {
    /// <summary>
    /// Finishes a building's running process at once for the hard price of the time left.
    /// </summary>
    public class SkipProcessCommand : BaseCommand {

        public const string COMMAND_NAME = "SkipStateCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            BuildingModel building;
            if (!state.Island.Buildings.TryGetValue((args as BuildingCommandArgs).BuildingId, out building)) {
                return CommandExecutionResult.Error("No building to skip");
            }
            BaseProcess process = Locator.SharedManager.GetProcess(building.State.Id);
            // Charging comes before Finish, so a failed payment returns an error with the process
            // still running.
            if (!ResourcesHelper.SpendResourcesAccepted(state, process.GetResourcesToSkip(state, building, serverTime), true)) {
                return CommandExecutionResult.Error("Unable to spend accepted resources");
            }
            process.Finish(state, building, serverTime);
            return CommandExecutionResult.Done();
        }
    }
}
