/*
 * Upgrades a home-island building by one level. CanExecute checks that the building exists, is
 * idle and has a next level whose headquarter requirement is met; Execute repeats that check
 * before charging. The normal path charges the upgrade price and starts an UpgradeBuilding process
 * for the next level's build time. The instant path charges the hard worth of the build cost plus
 * the build time and lets ProcessInstantFinish complete the upgrade at once.
 */
using System.Collections.Generic;
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.Definitions;
using Shared.Processes;
using Shared.StateHelpers;

namespace Shared.Commands {
    /// <summary>
    /// Starts the upgrade of an idle building to its next level for that level's price, or, with
    /// "instant", raises it at once for the hard price GetInstantFinishPrice gives.
    /// </summary>
    public class UpgradeBuildingCommand : BaseCommand {

        public const string COMMAND_NAME = "UpgradeBuildingCommand";

        public static bool IsInstant(BaseCommandArgs args) {
            BuildingCommandArgs buildingArgs = args as BuildingCommandArgs;
            // Either a BuildingCommandArgs with Instant set or a true "instant" entry in generic
            // args selects the instant path; with neither, the normal path runs.
            return (buildingArgs != null && buildingArgs.Instant) || (args.ContainsKey("instant") && args.GetBool("instant"));
        }

        /// <summary>
        /// The hard worth of a price and of the time it would take.
        /// </summary>
        public static int GetInstantPrice(Dictionary<string, int> price, long durationMs) {
            // Both the price and the duration are valued in hard currency, then added.
            return ResourcesHelper.ToHard(price) + BaseProcess.GetHardForTime(durationMs);
        }

        public override CommandExecutionResult CanExecute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            BuildingModel building;
            if (!state.Island.Buildings.TryGetValue((args as BuildingCommandArgs).BuildingId, out building) || building.State.Id != "Idle") {
                return CommandExecutionResult.Error("Building is busy or missing");
            }
            var levels = Locator.Defs.Buildings[building.DefId].Levels;
            // Level + 1 must exist in the def, and its HeadquarterLevel may not exceed the
            // island's current headquarter level. A level needing headquarter 3 is refused while
            // the headquarter is at 2.
            if (!levels.ContainsKey(building.Level + 1) || levels[building.Level + 1].HeadquarterLevel > BuildingsHelper.GetHQLevel(state.Island)) {
                return CommandExecutionResult.Error("No next level for " + building.Id);
            }
            return CommandExecutionResult.Done();
        }

        public override int GetInstantFinishPrice(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            // Indexes without checks, so the building and its next level must already be confirmed
            // by CanExecute; Execute calls it only after that check passes.
            BuildingModel building = state.Island.Buildings[(args as BuildingCommandArgs).BuildingId];
            BuildingLevelDef next = Locator.Defs.Buildings[building.DefId].Levels[building.Level + 1];
            return GetInstantPrice(next.BuildCost, BuildingsHelper.GetBuildTime(next));
        }

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            CommandExecutionResult result = CanExecute(state, args, serverTime);
            if (result.GetResult() != Constants.ExecutionResult.Ok) {
                return result;
            }
            BuildingModel building = state.Island.Buildings[(args as BuildingCommandArgs).BuildingId];

            if (IsInstant(args)) {
                // The price is spent before ProcessInstantFinish, so a failed payment returns an
                // error with the building unchanged.
                if (!ResourcesHelper.SpendResourcesAccepted(state, ResourcesHelper.ToHardPrice(GetInstantFinishPrice(state, args, serverTime)), true)) {
                    return CommandExecutionResult.Error("Unable to spend accepted resources");
                }
                BuildingsHelper.ProcessInstantFinish(state, building, serverTime, new ProcessStateModel { Id = "UpgradeBuilding", StartTime = serverTime, EndTime = serverTime }, true);
                return CommandExecutionResult.Done();
            }

            if (!ResourcesHelper.SpendResourcesAccepted(state, BuildingsHelper.GetUpgradeBuildingPrice(building), true)) {
                return CommandExecutionResult.Error("Unable to spend accepted resources");
            }
            // The process runs from serverTime to serverTime plus the next level's build time.
            // Level itself is not raised here.
            building.State = new ProcessStateModel {
                Id = "UpgradeBuilding",
                StartTime = serverTime,
                EndTime = serverTime + BuildingsHelper.GetBuildTime(Locator.Defs.Buildings[building.DefId].Levels[building.Level + 1])
            };
            Locator.SharedEvents.FireBuildingChangedEvent(Constants.SLEvents.StateChanged, building.Id);
            return CommandExecutionResult.Done();
        }
    }
}
