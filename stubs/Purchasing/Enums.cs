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
        Complete,
        /// <summary>The game has not finished granting it yet.</summary>
        Pending
    }

    public enum PurchaseFailureReason
    {
        /// <summary>The product is not known to the store or not for sale.</summary>
        ProductUnavailable,
        /// <summary>The payment was not made.</summary>
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        /// <summary>No product was configured.</summary>
        NoProductsAvailable
    }
}
