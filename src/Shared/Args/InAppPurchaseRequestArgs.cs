/*
 * Holds the fields of an in-app purchase request; they start as zero time and empty strings, so
 * none of them is null.
 */
namespace Shared.Args
{
    public class InAppPurchaseRequestArgs : BaseCommandArgs
    {
        public long Time;
        public string Platform;
        public string PurchaseId;
        public string PurchaseData;

        public InAppPurchaseRequestArgs()
        {
            Time = 0;
            Platform = string.Empty;
            PurchaseId = string.Empty;
            PurchaseData = string.Empty;
        }
    }
}
