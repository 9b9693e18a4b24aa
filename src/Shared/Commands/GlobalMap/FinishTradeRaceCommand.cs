/*
 * Checks that the named building is in its "Race" state and that the race's end time has passed,
 * then hands the building to the "Race" process to finish.
 */
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands.GlobalMap
{
    using Common;

    /// <summary>
    /// Ends a tradeship's race whose time is up and pays its contract.
    /// </summary>
    public class FinishTradeRaceCommand : BaseCommand
    {
        public const string COMMAND_NAME = "FinishTradeRaceCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            BuildingModel ship;
            // An unknown id, any other state and a serverTime before EndTime all give the same
            // error with no message.
            if (!state.Island.Buildings.TryGetValue(args.GetString("buildingID"), out ship) || ship.State.Id != "Race" || serverTime < ship.State.EndTime)
            {
                return CommandExecutionResult.Error();
            }
            Locator.SharedManager.GetProcess("Race").Finish(state, ship, serverTime);
            return CommandExecutionResult.Done();
        }
    }
}
