/*
 * Renames the player after stripping disallowed characters from NewName, and fires the PlayerName
 * event once the name is stored.
 */
using Common;
using Shared.Args;
using Shared.DataModels;
using System.Text.RegularExpressions;
using Shared.StateProvider;
using Shared.Constants;

namespace Shared.Commands 
{
    public class ChangePlayerNameCommand : BaseCommand 
    {
        public const string COMMAND_NAME = "ChangePlayerNameCommand";

        public ChangePlayerNameCommand() { }

        /// <summary>
        /// The name without quotes, slashes, angle brackets, line breaks and outer spaces.
        /// </summary>
        static string Strip( string name ) 
        {
            // For example, the name Bob wrapped in angle brackets, with a trailing line break and
            // spaces, loses the brackets and the break, and Trim then leaves Bob.
            return Regex.Replace(name, "['\"\\\\\\/<>\\n\\r]+", string.Empty).Trim();
        }

        /// <summary>
        /// Refuses a name that is empty once stripped.
        /// </summary>
        public override CommandExecutionResult CanExecute( PlayerStateModel state, BaseCommandArgs args, long serverTime ) 
        {
            return Strip(args.GetString("NewName")) == string.Empty ? CommandExecutionResult.Error() : CommandExecutionResult.Done();
        }

        public override CommandExecutionResult Execute( PlayerStateModel state, BaseCommandArgs args, long serverTime ) 
        {
            string name = args.GetString("NewName");
            name = Strip(name);

            // Execute repeats the empty check itself, so a name made only of removed characters,
            // such as two quote marks, is refused even if CanExecute was skipped.
            if(name == string.Empty) 
            {
                return CommandExecutionResult.Error();
            }

            state.Name = name;
            Locator.SharedEvents.FireEvent( SLEvents.PlayerName, null );

            return CommandExecutionResult.Done();
        }
    }
}
