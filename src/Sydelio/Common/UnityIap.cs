using System;
using System.Collections.Generic;
using Purchasing;
using UnityEngine;

namespace Sydelio.Common
{
    /// <summary>
    /// In-app purchases through the store's billing. Made on first use (Service), when it tells the
    /// store the products the game sells: every item of the coin shop (ShopCoinData) that has a
    /// store id, at its price, and the remove-ads item. onSuccess runs only for a purchase the
    /// store reports paid.
    /// </summary>
    public class UnityIap : Service<UnityIap>
    {
        /// <summary>The store's listed price of the remove-ads item, in US dollars.</summary>
        private const float RemoveAdsPrice = 1.99f;

        private UnityIap()
        {
        }

        public override void OnServiceInit()
        {
            var data = GameData.Instance.ShopCoinData;
            AddConsumable(data.C.Iap, data.C.Price);
            AddConsumable(data.G.Iap, data.G.Price);
            AddConsumable(data.F.Iap, data.F.Price);
            AddConsumables(data.Coins);
            AddConsumables(data.Gem);
            AddConsumables(data.Fule);
            BillingStore.AddProduct(SettingPopup.RemoveAdsIap, ProductType.NonConsumable, RemoveAdsPrice);
        }

        private static void AddConsumables(List<ShopCoinInfor> items)
        {
            foreach (var item in items)
            {
                AddConsumable(item.Iap, item.Price);
            }
        }

        private static void AddConsumable(string productId, float price)
        {
            if (string.IsNullOrEmpty(productId)) return;
            BillingStore.AddProduct(productId, ProductType.Consumable, price);
        }

        public void BuyConsumable(string productId, Action onSuccess)
        {
            Buy(productId, onSuccess);
        }

        public void BuyNonConsumable(string productId, Action onSuccess)
        {
            Buy(productId, onSuccess);
        }

        private static void Buy(string productId, Action onSuccess)
        {
            Debug.Log("[IAP] buy " + productId);
            BillingStore.Purchase(productId,
                product =>
                {
                    Debug.Log("[IAP] " + product.Id + " paid");
                    onSuccess?.Invoke();
                },
                reason => Debug.Log("[IAP] " + productId + " not bought: " + reason));
        }

        /// <summary>Gives back the non-consumables the store says the player owns.</summary>
        public void RestorePurchases()
        {
            BillingStore.RestoreTransactions(owned =>
            {
                foreach (var product in owned)
                {
                    if (product.Id == SettingPopup.RemoveAdsIap)
                    {
                        GameData.IsRemoveAds = true;
                    }
                }
                Debug.Log("[IAP] restored " + owned.Count + " purchases");
            });
        }

        /// <summary>The store's price of the product, 0 when the store does not know it.</summary>
        public float GetLocalPrice(string productId)
        {
            var product = BillingStore.GetProduct(productId);
            return product != null ? product.Price : 0;
        }

        /// <summary>The price as the store shows it ("$1.99"), empty when the store does not know it.</summary>
        public string GetLocalPriceString(string productId)
        {
            var product = BillingStore.GetProduct(productId);
            return product != null ? product.PriceString : string.Empty;
        }
    }
}
