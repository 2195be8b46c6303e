using System;
using RalvoTo.Plugins.Utils;
using UnityEngine.Purchasing;

namespace RalvoTo.Plugins.IAP
{
    /// <summary>
    /// Sells the products in iOSProducts through the store and raises what it answers.
    /// </summary>
    public class InAppsController : SingletonInstance<InAppsController>
    {
        [Serializable]
        public class InAppProduct
        {
            public string Id;
        }

        public InAppProduct[] iOSProducts;

        public event Action<Product, bool> OnProductPurchaseComplete;
        public event Action OnProductRestoreComplete;
        public event Action<Product, PurchaseFailureReason> OnProductPurchaseFailed;

        public void PurchaseProduct(string id)
        {
            Store.Purchase(id, product =>
            {
                if (OnProductPurchaseComplete != null)
                {
                    OnProductPurchaseComplete(product, true);
                }
            }, (product, reason) =>
            {
                if (OnProductPurchaseFailed != null)
                {
                    OnProductPurchaseFailed(product, reason);
                }
            });
        }

        public void RestoreProducts()
        {
            Store.Restore(product =>
            {
                if (OnProductRestoreComplete != null)
                {
                    OnProductRestoreComplete();
                }
            });
        }
    }
}
