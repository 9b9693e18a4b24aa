/*
 * Lets the player re-roll the opponent on one global-map island. It checks eligibility, counts the
 * change in the island's state, and sends a single-island request to GetOpponentsService, whose
 * result becomes the command's result.
 */
using System.Collections.Generic;
using Shared.DataModels;
using Shared.Args;
using GlobalMapHelper = Shared.StateHelpers.GlobalMapHelper;

namespace Shared.Commands.GlobalMap
{
    using Common;

    public class ChangeIslandOpponentCommand : BaseCommand
    {
        public const string COMMAND_NAME = "ChangeIslandOpponentCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            var islandId = args.GetString("IslandId");
            // This lookup runs before the eligibility check, so an id missing from the island
            // definitions fails here rather than returning UnableChangeOpponent.
            var island = Locator.Defs.GlobalMap.Islands[islandId];

            if (!GlobalMapHelper.CanChangeIslandOpponent(state.GlobalMap, islandId, serverTime))
            {
                return new CommandExecutionResult(Constants.ExecutionResult.UnableChangeOpponent);
            }

            var pvpRequests = new List<IslandRequestData>();
            var resourcesIslandRequests = new List<IslandRequestData>();

            // Only "pvp" and "resources" islands add a request. Any other type leaves both lists
            // empty, and the service is called with nothing to fetch.
            if (island.IslandType == "pvp")
            {
                var requestData = new IslandRequestData();
                requestData.IslandId = islandId;
                pvpRequests.Add(requestData);
            }
            else if (island.IslandType == "resources")
            {
                var requestData = new IslandRequestData();
                requestData.IslandId = islandId;
                resourcesIslandRequests.Add(requestData);
            }

            // The counter rises before the service runs, so it is incremented whatever the service
            // returns.
            state.GlobalMap.IslandsData[islandId].OpponentChangedTimes++;

            var globalMapArgs = new IslandsRequestArgs();
            globalMapArgs.Time = serverTime;
            globalMapArgs.IgnoreHistory = true;
            globalMapArgs.PvpIslands = pvpRequests;
            globalMapArgs.ResourceIslands = resourcesIslandRequests;

            return Locator.SharedManager.ExecuteService(state, "GetOpponentsService", globalMapArgs);
        }
    }
}
