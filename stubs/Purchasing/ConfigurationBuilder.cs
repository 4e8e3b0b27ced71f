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

        internal string StoreName
        {
            get { return GooglePlay.Name; }
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<IPurchasingModule> modules = new List<IPurchasingModule>();
        private readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            var builder = new ConfigurationBuilder();
            builder.modules.Add(first);
            builder.modules.AddRange(rest);
            return builder;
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
            string storeSpecificId = storeIDs != null ? storeIDs.IdIn(StoreName) : null;
            products.Add(new ProductDefinition(id, storeSpecificId ?? id, type));
            return this;
        }

        internal IEnumerable<ProductDefinition> Products
        {
            get { return products; }
        }

        private string StoreName
        {
            get
            {
                foreach (IPurchasingModule module in modules)
                {
                    var standard = module as StandardPurchasingModule;
                    if (standard != null)
                        return standard.StoreName;
                }
                return GooglePlay.Name;
            }
        }
    }
}
