using Common;
using Shared.Args;
using Shared.DataModels;

namespace Shared.Commands {
    /// <summary>
    /// Hands a store receipt to the server; the pack is credited by InAppPurchaseService once the
    /// server has verified the payment.
    /// </summary>
    public class InAppPurchasesCommand : BaseCommand {

        public const string COMMAND_NAME = "InAppPurchasesCommand";

        public override CommandExecutionResult Execute(PlayerStateModel state, BaseCommandArgs args, long serverTime) {
            InAppPurchaseRequestArgs purchase = args as InAppPurchaseRequestArgs;
            if (purchase == null || string.IsNullOrEmpty(purchase.PurchaseId)) {
                return CommandExecutionResult.Error("No purchase");
            }
            purchase.Time = serverTime;
            return Locator.SharedManager.ExecuteService(state, "InAppPurchaseService", purchase);
        }
    }
}
