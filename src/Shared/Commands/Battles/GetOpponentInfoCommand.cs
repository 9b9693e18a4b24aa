/*
 * Checks that a requested island belongs to the player's map, then forwards IslandId and
 * OpponentId in fresh args to GetOpponentInfoService and returns that service's result.
 */
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands.Battles {
    public class GetOpponentInfoCommand : BaseCommand
    {
        public const string COMMAND_NAME = "GetOpponentInfoCommand";
        
        public GetOpponentInfoCommand() {}

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            string islandId = args.GetString("IslandId");
            string opponentId = args.GetString("OpponentId");

            // An empty IslandId skips the check, so an opponent can be looked up without an
            // island; both names must exist in args or GetString throws.
            if (islandId != string.Empty && !state.GlobalMap.IslandsData.ContainsKey(islandId)) {
                return CommandExecutionResult.Error();
            }

            BaseCommandArgs getOpponentInfoArgs = new BaseCommandArgs();
            getOpponentInfoArgs.Set("IslandId", islandId);
            getOpponentInfoArgs.Set("OpponentId", opponentId);
            return Locator.SharedManager.ExecuteService(state, "GetOpponentInfoService", getOpponentInfoArgs);
        }
    }
}
