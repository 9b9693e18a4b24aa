/*
 * Cancels whatever process a building is running. The building id comes from BuildingCommandArgs,
 * and the process is looked up by the building's State.Id, such as "Build" set by BuildCommand.
 */
using Shared.Args;
using Shared.Processes;
using Common;
using Shared.DataModels;
using Shared.StateProvider;
using Shared.StateHelpers;

namespace Shared.Commands {
    public class CancelProcessCommand : BaseCommand {

        public const string COMMAND_NAME = "CancelProcessCommand";

        public CancelProcessCommand() { }
		
		public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
			BuildingModel building = state.Island.Buildings[(args as BuildingCommandArgs).BuildingId]; 

            BaseProcess process = Locator.SharedManager.GetProcess(building.State.Id);
            process.Cancel(state, building, serverTime);

			return CommandExecutionResult.Done();
		}
    }
}
