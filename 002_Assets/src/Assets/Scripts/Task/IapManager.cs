/*
 * Buys one consumable product through Unity IAP. BuyProductID stores the product id and callback,
 * then initializes the store with only that product. OnInitialized starts the purchase.
 * ProcessPurchase, OnPurchaseFailed or OnInitializeFailed each end in Complete, which reports
 * success with the transaction id, or failure with an empty string. Only one purchase is tracked
 * at a time, because a new buy overwrites the stored id and callback.
 */
using System;
using UnityEngine.Purchasing;

namespace Studio.BC
{
    /// <summary>In-app purchases through Unity IAP: the store is initialized with the product, then asked to buy it.</summary>
    public class IapManager : IStoreListener
    {
        private static IapManager _api;
        public static IapManager Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new IapManager();
                }

                return _api;
            }
        }

        private string _productId;
        private Action<bool, string> _onCompleteAction;

        public void BuyProductID(string productId, Action<bool, string> onCompleteAction)
        {
            _productId = productId;
            _onCompleteAction = onCompleteAction;
            // Each purchase initializes the store again, registered with just this one product.
            UnityPurchasing.Initialize(this, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct(productId, ProductType.Consumable));
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            controller.InitiatePurchase(_productId);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            DebugX.LogWarning("IapManager: store not initialized: " + error);
            Complete(false, string.Empty);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Complete(true, e.purchasedProduct.transactionID);
            // Returning Complete tells Unity IAP the purchase is finished, so no pending
            // transaction is kept for it.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            DebugX.Log("IapManager: purchase of " + product.id + " failed: " + reason);
            Complete(false, string.Empty);
        }

        private void Complete(bool isSuccess, string receiptId)
        {
            // The callback is cleared before it runs, so a later store event finds nothing to
            // call, and a callback that starts a new buy keeps its newly stored action.
            Action<bool, string> onCompleteAction = _onCompleteAction;
            _onCompleteAction = null;
            if (onCompleteAction != null)
            {
                onCompleteAction(isSuccess, receiptId);
            }
        }
    }
}
