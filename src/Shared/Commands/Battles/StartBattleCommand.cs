/*
 * Charges the cost of starting an attack: CanExecute only checks the cost, while Execute spends it
 * and counts the battle.
 */
using Common;
using Shared.Args;
using Shared.DataModels;
using Shared.StateHelpers;
using Shared.StateProvider;

namespace Shared.Commands.Battles 
{
    public class StartBattleCommand : BaseCommand
    {
        public const string COMMAND_NAME = "StartBattleCommand";

        public StartBattleCommand() {}

        public override CommandExecutionResult CanExecute(PlayerStateModel state, BaseCommandArgs args, long serverTime) 
        {
            var attackCost = BattlesHelper.GetAttackCost(state);
            if (!ResourcesHelper.HaveResources(state, attackCost)) {
                // On a shortfall the result carries the resource errors built from the cost, not
                // just the NoResources code.
                attackCost = ResourcesHelper.GenerateResourceErrors(state, attackCost);
                CommandExecutionResult result = new CommandExecutionResult(Constants.ExecutionResult.NoResources);
                result.SetResources(attackCost);

                return result;
            }

            return CommandExecutionResult.Done();
        }

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {

            var attackCost = BattlesHelper.GetAttackCost(state);
            // Execute recomputes the cost and does not call CanExecute, so the spend itself
            // decides success; GlobalBattleCount rises only when the spend succeeds.
            if (!ResourcesHelper.SpendResourcesAccepted(state, attackCost, true))
            {
                return new CommandExecutionResult(Constants.ExecutionResult.NoResources);
            }

            state.Stats.GlobalBattleCount++;

            return CommandExecutionResult.Done();
        }
    }
}
