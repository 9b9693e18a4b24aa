/*
 * Removes an obstacle from the given building dictionary once its def is an obstacle, it can be
 * removed now and its removal cost is spent, then adds its loot and fires a building StateChanged
 * and a PlayerResources event.
 */
using System.Collections.Generic;
using Common;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands {
    /// <summary>
    /// Clears an obstacle for its clearing cost and gives its loot.
    /// </summary>
    public class RemoveObstacleCommand : BaseCommand {

        public const string COMMAND_NAME = "RemoveObstacleCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            return Remove(state, state.Island.Buildings, (args as BuildingCommandArgs).BuildingId);
        }

        public static CommandExecutionResult Remove(PlayerStateModel state, Dictionary<string, BuildingModel> buildings, string buildingId) {
            BuildingModel building;
            // A building whose def is not in Obstacles is reported as missing, the same as an
            // unknown id.
            if (!buildings.TryGetValue(buildingId, out building) || !Obstacles.Contains(building.DefId)) {
                return CommandExecutionResult.Error("No obstacle " + buildingId);
            }
            if (!BuildingsHelper.CanBeRemoved(building, state)) {
                return CommandExecutionResult.Error("Obstacle " + buildingId + " can't be removed yet");
            }
            // The cost is spent before removal, so a refused spend leaves the obstacle in place.
            if (!ResourcesHelper.SpendResourcesAccepted(state, BuildingsHelper.GetRemovalCost(building), false)) {
                return CommandExecutionResult.Error("Unable to spend accepted resources");
            }

            // The building leaves the dictionary before the loot is added, so the StateChanged
            // event carries the id of a building no longer in it.
            buildings.Remove(buildingId);
            ResourcesHelper.Add(state.Resources, BuildingsHelper.GetRemovalLootCount(building));
            Locator.SharedEvents.FireBuildingChangedEvent(SLEvents.StateChanged, buildingId);
            Locator.SharedEvents.FireEvent(SLEvents.PlayerResources, null);

            return CommandExecutionResult.Done();
        }
    }
}
