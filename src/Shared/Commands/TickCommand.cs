/*
 * Advances one home-island building. If a running process's end time has passed, it finishes that
 * process through its process object. If the building is idle, it hands its accumulated production
 * to the player's resources, limited by free storage. Collecting moves the building's StartTime
 * forward, so production not yet picked stays counted from the new StartTime.
 */
using Common;
using Shared.Args;
using Shared.Constants;
using Shared.DataModels;
using Shared.Entities;
using Shared.StateHelpers;

namespace Shared.Commands {
    /// <summary>
    /// Finishes a building's process whose time is up; on an idle producer, collects what it made,
    /// as much as storage takes. Uncollected production stays in the building.
    /// </summary>
    public class TickCommand : BaseCommand {

        public const string COMMAND_NAME = "TickCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            BuildingModel building;
            if (!state.Island.Buildings.TryGetValue(args.GetString("buildingID"), out building)) {
                return CommandExecutionResult.Error("No building to tick");
            }

            if (building.State.Id != BuildingStatuses.Idle) {
                // Ticking before EndTime is an error, not a no-op.
                if (serverTime < building.State.EndTime) {
                    return CommandExecutionResult.Error("The process of " + building.Id + " is not over");
                }
                Locator.SharedManager.GetProcess(building.State.Id).Finish(state, building, serverTime);
                return CommandExecutionResult.Done();
            }

            ResourceEntity[] produced = BuildingsHelper.GetResourcesToPick(building, serverTime);
            if (produced.Length == 0) {
                return CommandExecutionResult.Done();
            }
            // Only the first produced resource is taken. Picked is its amount cut down to free
            // storage and never below zero: 100 produced with 40 free gives 40.
            int picked = System.Math.Max(0, System.Math.Min(produced[0].ResourceValue, BuildingsHelper.GetFreeSpaceForResource(state, produced[0].ResourceName)));
            // A full pick restarts production at serverTime. When storage cut the amount,
            // StartTime moves forward only by the time worth the picked part, so in the example
            // the other 60 can be picked later.
            if (picked == produced[0].ResourceValue) {
                building.State.StartTime = serverTime;
            } else {
                building.State.StartTime += BuildingsHelper.GetTimeForResources(building, picked);
            }
            var delta = new System.Collections.Generic.Dictionary<string, int>();
            delta[produced[0].ResourceName] = picked;
            ResourcesHelper.Add(state.Resources, delta);
            Locator.SharedEvents.FireEvent(SLEvents.PlayerResources, null);

            return CommandExecutionResult.Done();
        }
    }
}
