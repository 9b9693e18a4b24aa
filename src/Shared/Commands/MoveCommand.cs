/*
 * Looks up the building by id, checks with BuildingsHelper.CanPlace that its def fits at the new
 * spot on the given island, and only then writes the position; the static Move works on any
 * building dictionary passed in.
 */
using System.Collections.Generic;
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands {
    /// <summary>
    /// Moves a building of the home island to a spot where it can stand.
    /// </summary>
    public class MoveCommand : BaseCommand {

        public const string COMMAND_NAME = "MoveCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            // The island id "1001" equals BuildSceneManager.HOME_ISLAND_ID, so this command always
            // checks placement against the home island.
            return Move(state.Island.Buildings, args.GetString("buildingID"), args.GetInt("posX"), args.GetInt("posY"), "1001");
        }

        public static CommandExecutionResult Move(Dictionary<string, BuildingModel> buildings, string buildingId, int x, int y, string islandId) {
            BuildingModel building;
            if (!buildings.TryGetValue(buildingId, out building)) {
                return CommandExecutionResult.Error("No building " + buildingId);
            }
            if (!BuildingsHelper.CanPlace(buildings, ConfigCompactAccess.ToBuildingDef(building.DefId), x, y, building, islandId)) {
                return CommandExecutionResult.Error(string.Format("Building can't be placed on position X={0} Y={1}", x, y));
            }
            // A new IntPointModel replaces the position; on either error above the building is
            // left unchanged.
            building.Position = new IntPointModel { X = x, Y = y };
            return CommandExecutionResult.Done();
        }
    }
}
