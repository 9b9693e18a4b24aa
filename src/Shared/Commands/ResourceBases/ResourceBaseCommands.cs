/*
 * Lets the player move buildings and clear obstacles on a resource base they hold. The base is the
 * island stored in BattleTarget, not the home island. Both commands first ask
 * ResourceBase.GetBuildings for that island's buildings and answer an error when it gives null.
 * Otherwise they pass the dictionary and their arguments to the shared MoveCommand.Move or
 * RemoveObstacleCommand.Remove.
 */
using System.Collections.Generic;
using Common;
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands.ResourceBases {
    /// <summary>
    /// Changes on a resource base the player holds, as the scout scene shows it: the island of
    /// the current target.
    /// </summary>
    public static class ResourceBase {

        public static Dictionary<string, BuildingModel> GetBuildings(PlayerStateModel state, string islandId) {
            TargetInfoArgs target = state.BattleTarget;
            // Gives null unless the current battle target is this very island and its info is
            // loaded, so a target left over from another island rejects the command.
            if (target == null || target.GlobalMapIslandDefId != islandId || target.TargetInfo == null) {
                return null;
            }
            GlobalMapIslandDataModel island;
            // The island must also be known on the global map with owner type "player"; an unknown
            // id or an "npc" or "pvp" island gives null.
            if (!state.GlobalMap.IslandsData.TryGetValue(islandId, out island) || island.OwnerType != "player") {
                return null;
            }
            // Returns the dictionary held in BattleTarget itself, so any change the callers make
            // lands on the scouted island, never on state.Island.
            return target.TargetInfo.Island.Buildings;
        }
    }

    public class ResourceBaseMoveBuildingCommand : BaseCommand {

        public const string COMMAND_NAME = "ResourceBaseMoveBuildingCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            string islandId = args.GetString("islandId");
            var buildings = ResourceBase.GetBuildings(state, islandId);
            if (buildings == null) {
                return CommandExecutionResult.Error("Not your resource base: " + islandId);
            }
            return MoveCommand.Move(buildings, args.GetString("buildingID"), args.GetInt("posX"), args.GetInt("posY"), islandId);
        }
    }

    public class ResourceBaseRemoveObstacleCommand : BaseCommand {

        public const string COMMAND_NAME = "ResourceBaseRemoveObstacleCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            string islandId = args.GetString("islandId");
            var buildings = ResourceBase.GetBuildings(state, islandId);
            if (buildings == null) {
                return CommandExecutionResult.Error("Not your resource base: " + islandId);
            }
            return RemoveObstacleCommand.Remove(state, buildings, args.GetString("buildingID"));
        }
    }
}
