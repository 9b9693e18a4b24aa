/*
 * Opens a global-map chest. The chest id must be a key in the player's chest table and also name a
 * "treasures" island in the definitions. The stored amount is then paid and the chest entry
 * removed.
 */
using Shared.DataModels;
using Shared.StateHelpers;
using Shared.Args;

namespace Shared.Commands.GlobalMap
{
    using Common;

    public class ConsumeChestCommand : BaseCommand
    {
        public const string COMMAND_NAME = "ConsumeChestCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            var chestId = args.GetString("ChestId");

            if (!state.GlobalMap.Chests.ContainsKey(chestId))
            {
                return CommandExecutionResult.Error();
            }

            if (!Locator.Defs.GlobalMap.Islands.ContainsKey(chestId))
            {
                return CommandExecutionResult.Error();
            }

            var island = Locator.Defs.GlobalMap.Islands[chestId];
            if (!island.IslandType.Equals("treasures"))
            {
                return CommandExecutionResult.Error();
            }

            // Only a positive amount is paid, through ChangeMoney with 0 as the first amount. A
            // zero or negative entry is still removed below, so the chest is consumed without
            // payment.
            var rewardInt = state.GlobalMap.Chests[chestId];
            if (rewardInt > 0)
            {
                ResourcesHelper.ChangeMoney(state, 0, rewardInt);
            }

            state.GlobalMap.Chests.Remove(chestId);

            return CommandExecutionResult.Done();
        }
    }
}
