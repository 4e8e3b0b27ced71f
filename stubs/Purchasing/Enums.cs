// Stand-in for Unity IAP: the product kinds and the result and failure codes the store reports.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        /// <summary>The game has granted the product.</summary>
        Complete
    }

    public enum PurchaseFailureReason
    {
        /// <summary>The payment was not made.</summary>
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
    }
}
