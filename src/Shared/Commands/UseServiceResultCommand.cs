using Common;
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands {
    /// <summary>
    /// Marks, for the server's replay, where a service result was applied; the client applied it
    /// already.
    /// </summary>
    public class UseServiceResultCommand : BaseCommand {

        public const string COMMAND_NAME = "UseServiceResultCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            return CommandExecutionResult.Done();
        }
    }
}
