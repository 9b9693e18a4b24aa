/*
 * A cheat whose Execute returns Done without changing the state. The constructor marks it as a
 * cheat and sets IgnoreCmdId, and it is the only command here that sets that flag.
 */
using Common;
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands.Cheats
{
    public class ResetPlayerStateCommand : BaseCommand
    {
        public const string COMMAND_NAME = "CHEAT_RESET_PLAYER_STATE";

        public ResetPlayerStateCommand()
        {
            IgnoreCmdId = true;
            IsCheatCommand = true;
        }

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            return CommandExecutionResult.Done();
        }
    }
}
