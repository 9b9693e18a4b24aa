/*
 * Collects accumulated resources from the player's bases. Soft has its own helper, and any other
 * resourceType string goes to the generic helper under that name; the PlayerResources event fires
 * afterwards either way.
 */
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;
using Shared.StateProvider;

namespace Shared.Commands {
    public class CollectResourcesFromBasesCommand : BaseCommand {

        public const string COMMAND_NAME = "CollectResourcesFromBasesCommand";

        public CollectResourcesFromBasesCommand() { }
		
		public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
			string resourceType = args.GetString("resourceType");
			// The comparison is case-sensitive, so "soft" takes the generic path.
			if(resourceType == "Soft") {
				CargoShipsHelper.CollectBasesAccumulatedSoft( state, serverTime );
			} else {
				CargoShipsHelper.CollectBasesAccumulatedResource( state, resourceType, serverTime );
			}

            Locator.SharedEvents.FireEvent( Constants.SLEvents.PlayerResources, null );

            return CommandExecutionResult.Done();
		}
    }
}
