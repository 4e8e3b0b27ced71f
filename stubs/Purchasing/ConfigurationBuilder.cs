// Stand-in for Unity IAP: the purchasing modules and the builder that lists the products to sell.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    /// <summary>The one store module; its store is Google Play.</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
                instance = new StandardPurchasingModule();
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        /// <summary>
        /// Adds a product; its store-specific id is the one <paramref name="storeIDs"/> gives for
        /// the store, or the general id.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = storeIDs != null ? storeIDs.IdIn(GooglePlay.Name) : null;
            products.Add(new ProductDefinition(id, storeSpecificId ?? id));
            return this;
        }

        internal IEnumerable<ProductDefinition> Products
        {
            get { return products; }
        }
    }
}
