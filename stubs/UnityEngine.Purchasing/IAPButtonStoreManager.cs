// Stand-in for Unity IAP's store: plain, it answers unpaid. Every purchase fails and restore finds
// nothing; only a test's own call to AnswerPaid makes it complete purchases.
using System;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    public class IAPButtonStoreManager
    {
        public static readonly IAPButtonStoreManager Instance = new IAPButtonStoreManager();

        private bool _paid;

        public event Action<Product> OnPurchaseCompleted;
        public event Action<Product, PurchaseFailureReason> OnPurchaseFailed;

        /// <summary>
        /// For tests only: the store answers paid from now on.
        /// </summary>
        public void AnswerPaid()
        {
            _paid = true;
        }

        public void InitiatePurchase(string productId)
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            Debug.Log("Store purchase: " + productId + (_paid ? " paid" : " declined"));
            if (_paid)
                Raise(OnPurchaseCompleted, product);
            else
                Raise(OnPurchaseFailed, product, PurchaseFailureReason.PaymentDeclined);
        }

        public void OnRestoreTransactions()
        {
            Debug.Log("Store restore: nothing to restore");
        }

        // Handlers of scenes already unloaded are passed over, as their buttons are gone.
        private static void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null)
                return;
            foreach (var handler in handlers.GetInvocationList().Where(h => !(h.Target is Object target) || target != null))
                handler.DynamicInvoke(args);
        }
    }
}
