/*
 * Pays out the reward stored for an assault in the player's global-map history, at most once per
 * entry. The reward is converted to a hard price, and listeners are told that resources changed.
 */
using Shared.DataModels;
using Shared.Args;
using Shared.StateHelpers;

namespace Shared.Commands.GlobalMap
{
    using Common;

    public class ClaimHistoryItemRewardCommand : BaseCommand
    {
        public const string COMMAND_NAME = "ClaimHistoryItemRewardCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime)
        {
            var history = state.GlobalMap.History;
            var id = args.GetString("id");

            GlobalMapHistoryModel historyItem = null;
            // A missing id or an assault whose reward was already claimed returns an error.
            if (!history.TryGetValue(id, out historyItem) || historyItem.Assault.IsRewardClaimed)
            {
                return CommandExecutionResult.Error();
            }

            var rewardInt = BattlesHelper.GetRewardForAttackOnHomeBase(historyItem.Assault);
            ResourcesHelper.Add(state.Resources, ResourcesHelper.ToHardPrice(rewardInt));
            // Setting this flag is what makes the guard above reject a second claim of the same
            // entry.
            historyItem.Assault.IsRewardClaimed = true;
            Locator.SharedEvents.FireEvent(Constants.SLEvents.PlayerResources, null);

            return CommandExecutionResult.Done();
        }
    }
}
