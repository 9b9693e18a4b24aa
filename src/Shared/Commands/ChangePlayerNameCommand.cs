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

        public override CommandExecutionResult Execute( PlayerStateModel state, BaseCommandArgs args, long serverTime ) 
        {
            string name = args.GetString("NewName");
            name = Regex.Replace(name, "['\"\\\\\\/<>\\n\\r]+", string.Empty).Trim();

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
