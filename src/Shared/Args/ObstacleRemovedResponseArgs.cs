/*
 * Carries Rewards, an array of ResourceEntity, which stays null until it is set.
 */
using Shared.DataModels;
using Shared.Definitions;
using Shared.Entities;

namespace Shared.Args {
    public class ObstacleRemovedResponseArgs : BaseCommandArgs {
        public ResourceEntity[] Rewards;
    }
}
