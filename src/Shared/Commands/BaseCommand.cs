/*
 * Base class of the game commands. CanExecute checks a command against a PlayerStateModel, Execute
 * applies it, and both report a CommandExecutionResult; by default both succeed without touching
 * the state.
 */
using Common;
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands {
    public class BaseCommand {

        /// <summary>
        /// Subclasses declare their own COMMAND_NAME, which hides this one rather than overriding
        /// it.
        /// </summary>
        public const string COMMAND_NAME = "BaseCommand";

        public BaseCommand() {
            IgnoreCmdId = false;
            IsCheatCommand = false;
        }

        public bool IgnoreCmdId { get; protected set; }
        public bool IsCheatCommand { get; protected set; }
        
        public virtual CommandExecutionResult CanExecute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            return CommandExecutionResult.Done();
        }
        /// <summary>
        /// A subclass that does not override Execute only runs its CanExecute check.
        /// </summary>
        public virtual CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            return CanExecute(state, args, serverTime);
        }
        public virtual int GetInstantFinishPrice(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            return 1;
        }
    }
}
