/*
 * Places a new level-1 building on the player's island. It reads the definition id and position
 * from args, checks placement, spends the building cost, then adds the building in a Build process
 * and fires BuildingAdded. Platz and Tradeship ignore the given position and take the next pier
 * cell instead.
 */
using System.Collections.Generic;
using Common;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;
using Shared.Constants;
using Shared.Processes;

namespace Shared.Commands {
    public class BuildCommand : BaseCommand {

        public const string COMMAND_NAME = "BuildCommand";

        public BuildCommand() { }

        public override CommandExecutionResult Execute(PlayerStateModel state, Args.BaseCommandArgs args, long serverTime) {
            string buildingDefId = args.GetString("buildingDefId");
            IntPointModel position = new IntPointModel {
                X = args.GetInt("posX"),
                Y = args.GetInt("posY")
            };

            bool isDropshipOrTradeship = buildingDefId == "Platz" || buildingDefId == "Tradeship";

            // These two skip the CanPlace check below; their X comes from the pier and their Y is
            // always 0.
            if (isDropshipOrTradeship) {
                position.X = BuildingsHelper.GetNextPierCell(state, buildingDefId);
                position.Y = 0;
            }

            BuildingDef buildingDef = Locator.Defs.Buildings[buildingDefId];
            BuildingLevelDef buildingLevelDef = buildingDef.Levels[1];

            Dictionary<string, int> buildingCost = BuildingsHelper.GetBuildingCost(buildingDef);

            if (!isDropshipOrTradeship) {
                bool isPlacementAvailable = BuildingsHelper.CanPlace(state.Island.Buildings, buildingDef, position.X, position.Y, null, "1001") || buildingDefId == "Platz";
                if (!isPlacementAvailable) {
                    return CommandExecutionResult.Error(string.Format("Building can't be placed on position X={0} Y={1}", position.X, position.Y));
                }
            }

            // The cost is spent only after placement has passed, and the building is added only
            // after the spend succeeds.
            if (!ResourcesHelper.SpendResourcesAccepted(state, buildingCost, true)) {
                return CommandExecutionResult.Error("Unable to spend accepted resources");
            }

            // Concatenating with string.Empty turns the next item id into the building's string
            // key.
            var newBuildingId = string.Empty + state.GetNextItemId;

            BuildingModel building = new BuildingModel {
                Id = newBuildingId,
                DefId = buildingDefId,
                Level = 1,
                Position = position
            };

            // EndTime is serverTime plus the level-1 build time, e.g. 1000 + 60 gives 1060, in the
            // same units as serverTime.
            var endTime = serverTime + BuildingsHelper.GetBuildTime(buildingLevelDef);

            building.State = new ProcessStateModel {
                StartTime = serverTime,
                Id = "Build",
                EndTime = endTime
            };

            state.Island.Buildings.Add(newBuildingId, building);
            Locator.SharedEvents.FireBuildingChangedEvent( SLEvents.BuildingAdded, newBuildingId);

            return CommandExecutionResult.Done();
        }
    }
}
