// Stand-in for Unity IAP: initialising succeeds with the configured products; a purchase is refused as unpaid unless a test lets the store pay.
namespace UnityEngine.Purchasing
{
    /// <summary>Receives the store's answers; the game implements it.</summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        /// <summary>Answers later through ProcessPurchase or OnPurchaseFailed.</summary>
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Whether the store takes payment. False by default, so every purchase fails with
        /// PaymentDeclined; only a test sets it.
        /// </summary>
        public static bool storePays;

        /// <summary>On the next frame, hands the listener a store holding the configured products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new ProductCollection(builder.Products);
            global::UnityEngine.PlayerLoop.Post(() => listener.OnInitialized(new StoreController(listener, products), new ExtensionProvider()));
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                bool paid = storePays;
                global::UnityEngine.PlayerLoop.Post(() =>
                {
                    if (!paid)
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                    else
                    {
                        PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
                        global::UnityEngine.Debug.Log("UnityPurchasing: " + product.definition.id + " paid, " + result);
                    }
                });
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }
    }
}
