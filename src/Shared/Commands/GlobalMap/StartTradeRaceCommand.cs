/*
 * Checks that the building is an idle "Tradeship" and that the trade island and contract exist in
 * the player's global map, then sets the ship's island, contract and a timed "Race" state and
 * fires TradeRaceStarted with the ship id.
 */
using System.Collections.Generic;
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands.GlobalMap
{
    using Common;

    /// <summary>
    /// Sends an idle tradeship on a contract of a trade island, for the contract's time.
    /// </summary>
    public class StartTradeRaceCommand : BaseCommand
    {
        public const string COMMAND_NAME = "StartTradeRaceCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            string shipId = args.GetString("buildingID");
            string islandId = args.GetString("islandId");
            string contractId = args.GetString("contractId");

            BuildingModel ship;
            GlobalMapTradeIslandModel island;
            // The checks short-circuit in order, so the trade island lookup runs only for an idle
            // tradeship.
            if (!state.Island.Buildings.TryGetValue(shipId, out ship) || ship.DefId != "Tradeship" || ship.State.Id != "Idle"
                || !state.GlobalMap.TradeIslands.TryGetValue(islandId, out island) || !island.Contracts.ContainsKey(contractId))
            {
                return CommandExecutionResult.Error();
            }

            ship.IslandId = islandId;
            ship.ContractId = contractId;
            // EndTime is StartTime plus the contract's TimeMS, e.g. 600000 ms ends the race ten
            // minutes later; FinishTradeRaceCommand refuses to finish before that time.
            ship.State = new ProcessStateModel { Id = "Race", StartTime = serverTime, EndTime = serverTime + island.Contracts[contractId].TimeMS };

            var eventArgs = new Dictionary<string, object>();
            eventArgs["ShipId"] = shipId;
            Locator.SharedEvents.FireEvent(Constants.SLEvents.TradeRaceStarted, eventArgs);
            return CommandExecutionResult.Done();
        }
    }
}
