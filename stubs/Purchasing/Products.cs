// Stand-in for Unity IAP: products, their definitions, the product collection and the purchase event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        /// <summary>The general id the game uses.</summary>
        public string id { get; }

        /// <summary>The id in the store the game runs against.</summary>
        public string storeSpecificId { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; }

        public bool availableToPurchase { get; }
    }

    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
                all.Add(new Product(definition));
        }

        /// <summary>The product with this general id, or null when there is none.</summary>
        public Product WithID(string id)
        {
            foreach (Product product in all)
            {
                if (string.Equals(product.definition.id, id, StringComparison.Ordinal))
                    return product;
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }
}
