/*
 * Builds an islands request stamped with the server time and marked as coming from an update, runs
 * GetOpponentsService on it with the player's state, and returns that service's result; the given
 * args are not read.
 */
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands.GlobalMap
{
    using Common;

    /// <summary>
    /// Asks the server for the current owners of the map's islands.
    /// </summary>
    public class UpdateGlobalMapCommand : BaseCommand
    {
        public const string COMMAND_NAME = "UpdateGlobalMapCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            var globalMapArgs = new IslandsRequestArgs();
            globalMapArgs.Time = serverTime;
            globalMapArgs.FromUpdate = true;
            return Locator.SharedManager.ExecuteService(state, "GetOpponentsService", globalMapArgs);
        }
    }
}
