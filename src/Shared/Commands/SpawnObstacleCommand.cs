/*
 * Adds obstacle buildings to the home island when GetObstaclesAmountToSpawn says some are due.
 * Each obstacle's def and cell are drawn from the state's own generator. The client and the
 * server, replaying this command from the same state, therefore place the same obstacles.
 * Afterwards serverTime is stored as the last spawn time.
 */
using System.Collections.Generic;
using Common;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;
using Shared.StateHelpers;

namespace Shared.Commands {
    /// <summary>
    /// Grows the obstacles due since the last growth on free cells of the home island, drawn from
    /// the state's random numbers.
    /// </summary>
    public class SpawnObstacleCommand : BaseCommand {

        public const string COMMAND_NAME = "SpawnObstacleCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            int amount = BuildingsHelper.GetObstaclesAmountToSpawn(state, serverTime);
            // With nothing due it returns before drawing any random number or touching the spawn
            // time.
            if (amount <= 0) {
                return CommandExecutionResult.Done();
            }

            var obstacles = new List<string>();
            foreach (string defId in Locator.Defs.Buildings.Keys) {
                if (Obstacles.Contains(defId)) {
                    obstacles.Add(defId);
                }
            }
            // GetNextRandom picks by index, so the list is sorted ordinally to make each index
            // mean the same def whatever the dictionary's order. With Bush, Rock and Tree defined,
            // a draw of 2 picks Tree.
            obstacles.Sort(System.StringComparer.Ordinal);

            for (int i = 0; i < amount && obstacles.Count > 0; i++) {
                // Two draws per obstacle, def then cell, in this order; swapping them changes
                // every later result of the shared generator.
                string defId = obstacles[state.GetNextRandom(0, obstacles.Count)];
                List<IntPointModel> points = BuildingsHelper.GetPointsForBuildingPlacement(state.Island.Buildings, Locator.Defs.Buildings[defId], "1001");
                // With no free cell for the chosen def, the loop stops and the rest of the amount
                // is not spawned.
                if (points.Count == 0) {
                    break;
                }
                string id = string.Empty + state.GetNextItemId;
                state.Island.Buildings.Add(id, new BuildingModel {
                    Id = id,
                    DefId = defId,
                    Level = 1,
                    Position = points[state.GetNextRandom(0, points.Count)],
                    State = new ProcessStateModel { Id = BuildingStatuses.Idle, StartTime = serverTime, EndTime = serverTime }
                });
                Locator.SharedEvents.FireBuildingChangedEvent(SLEvents.BuildingAdded, id);
            }
            // Set even when placement stopped early or no obstacle def exists.
            state.LastTimeSpawnedObstacle = serverTime;

            return CommandExecutionResult.Done();
        }
    }
}
