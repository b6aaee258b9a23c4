// Stand-in for the app store's billing service (namespace Purchasing); not any store's code.
// It knows the products registered with it and their prices, but no payment can be made here:
// every purchase is answered unpaid (the failure callback, never a purchase), and a restore finds
// nothing owned.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public class Product
    {
        public string Id { get; }
        public float Price { get; }

        /// <summary>Price as the store shows it, in US dollars: "$1.99".</summary>
        public string PriceString
        {
            get { return "$" + Price.ToString("0.00", CultureInfo.InvariantCulture); }
        }

        internal Product(string id, float price)
        {
            Id = id;
            Price = price;
        }
    }

    public static class BillingStore
    {
        private static readonly Dictionary<string, Product> Products = new Dictionary<string, Product>();

        public static void AddProduct(string id, ProductType type, float price)
        {
            Products[id] = new Product(id, price);
        }

        /// <summary>The registered product, or null when the store does not know the id.</summary>
        public static Product GetProduct(string id)
        {
            Product product;
            return id != null && Products.TryGetValue(id, out product) ? product : null;
        }

        /// <summary>
        /// Asks the store to sell a product. No payment goes through here, so the answer is always
        /// onFailed with the reason; onPurchased is never called.
        /// </summary>
        public static void Purchase(string id, Action<Product> onPurchased, Action<string> onFailed)
        {
            var product = GetProduct(id);
            string reason;
            if (product == null)
            {
                reason = "product unavailable";
                Debug.Log("[billing] purchase of " + id + ": unknown product");
            }
            else
            {
                reason = "payment not made";
                Debug.Log("[billing] purchase of " + id + " (" + product.PriceString + "): unpaid, nothing bought");
            }

            onFailed?.Invoke(reason);
        }

        /// <summary>Restores the products the player owns: none were ever paid for.</summary>
        public static void RestoreTransactions(Action<List<Product>> onRestored)
        {
            var owned = new List<Product>();
            Debug.Log("[billing] restore: " + owned.Count + " products owned");
            onRestored?.Invoke(owned);
        }
    }
}
