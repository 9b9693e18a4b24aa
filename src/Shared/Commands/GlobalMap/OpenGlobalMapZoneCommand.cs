/*
 * Checks the zone id against the global map defs and the island's observatory level, then returns
 * the result of "GetOpponentsService" for that zone.
 */
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands.GlobalMap
{
    using Common;

    /// <summary>
    /// Opens a zone of the map the observatory reaches; the server sends its islands.
    /// </summary>
    public class OpenGlobalMapZoneCommand : BaseCommand
    {
        public const string COMMAND_NAME = "OpenGlobalMapZoneCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            var zoneId = args.GetString("ZoneId");
            // A zone is refused only when its required observatory level exceeds the island's; an
            // equal level passes, e.g. a zone needing 3 with an observatory at level 3.
            if (!Locator.Defs.GlobalMap.Zones.ContainsKey(zoneId)
                || Locator.Defs.GlobalMap.Zones[zoneId].Observatory > BuildingsHelper.GetObservatoryLevel(state.Island))
            {
                return CommandExecutionResult.Error();
            }

            var globalMapArgs = new IslandsRequestArgs();
            globalMapArgs.Time = serverTime;
            globalMapArgs.ZoneId = zoneId;
            return Locator.SharedManager.ExecuteService(state, "GetOpponentsService", globalMapArgs);
        }
    }
}
