// Stand-in for Unity IAP (UnityEngine.Purchasing): billing. The catalog holds the credit packs with their prices; every
// purchase fails (PaymentDeclined) on a later frame and none is pending, unless a test's own call
// (IAPButton.IAPButtonStoreManager.Instance.AllowNextPurchase) lets the next one through, or (AddPendingPurchase) leaves
// one paid but unconsumed from an earlier run: ProcessPendingPurchases hands it to the active IAPButton of its product.
// The game's own types in src/UnityEngine/Purchasing are not defined here.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// This stub defines only Complete; Unity IAP also defines Pending, which leaves a purchase
    /// unconsumed.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }

    /// <summary>
    /// Unity IAP defines more reasons than these two, such as UserCancelled, DuplicateTransaction
    /// and Unknown; this stub has only these two.
    /// </summary>
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public ProductMetadata(string priceString, decimal price, string currencyCode) { localizedPriceString = priceString; localizedPrice = price; isoCurrencyCode = currencyCode; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreController
    {
        void ConfirmPendingPurchase(Product product);
    }

    public class IAPButton : MonoBehaviour
    {
        public enum ButtonType { Purchase }

        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public ButtonType buttonType = ButtonType.Purchase;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
        public bool pendingPurchase;

        // The button on the same object starts the purchase.
        void Start()
        {
            UI.Button button = GetComponent<UI.Button>();
            if (button != null && buttonType == ButtonType.Purchase) button.onClick.AddListener(PurchaseProduct);
        }

        /// <summary>
        /// Only purchases are handled here, because this stub's ButtonType lacks Restore, which the
        /// real button also supports.
        /// </summary>
        protected virtual void PurchaseProduct()
        {
            if (buttonType == ButtonType.Purchase) IAPButtonStoreManager.Instance.InitiatePurchase(this);
        }

        /// <summary>
        /// This stub always invokes onPurchaseComplete and returns Complete; the real button has a
        /// consumePurchase field and returns Pending when it is false.
        /// </summary>
        public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            onPurchaseComplete.Invoke(e.purchasedProduct);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) { onPurchaseFailed.Invoke(product, reason); }

        public class IAPButtonStoreManager : IStoreController
        {
            static IAPButtonStoreManager s_Instance;
            readonly Dictionary<string, Product> m_Catalog = new Dictionary<string, Product>();
            readonly List<Product> m_Pending = new List<Product>();
            Action m_PendingDone;
            int m_Handed;
            bool m_AllowNext;
            int m_Transactions;

            public static IAPButtonStoreManager Instance { get { if (s_Instance == null) s_Instance = new IAPButtonStoreManager(); return s_Instance; } }

            IAPButtonStoreManager()
            {
                Add("credits_100", "$0.99", 0.99m);
                Add("credits_300", "$2.49", 2.49m);
                Add("credits_700", "$4.99", 4.99m);
                Add("credits_1600", "$9.99", 9.99m);
            }

            void Add(string id, string priceString, decimal price) { m_Catalog[id] = new Product(new ProductDefinition(id), new ProductMetadata(priceString, price, "USD")); }

            public IStoreController StoreController { get { return this; } }

            public bool HasProductInCatalog(string productID) { return productID != null && m_Catalog.ContainsKey(productID); }

            public Product GetProduct(string productID)
            {
                Product p;
                return productID != null && m_Catalog.TryGetValue(productID, out p) ? p : null;
            }

            public Product[] GetProducts() { return new List<Product>(m_Catalog.Values).ToArray(); }

            public bool HasPendingPurchases() { return m_Pending.Count > 0; }

            // Each pending purchase goes to an active button of its product; done is called once none is left to
            // complete (at once if no button takes one).
            public void ProcessPendingPurchases(Action done)
            {
                m_PendingDone = done;
                Engine.Post(() =>
                {
                    m_Handed = 0;
                    foreach (Product product in m_Pending.ToArray())
                    {
                        IAPButton button = Array.Find(Object.FindObjectsOfType<IAPButton>(), b => b.productId == product.definition.id);
                        if (button != null) { m_Handed++; button.ProcessPurchase(new PurchaseEventArgs(product)); }
                    }
                    if (m_Handed == 0) CompletedPendingPurchase();
                });
            }

            public void CompletedPendingPurchase()
            {
                if (--m_Handed > 0) return;
                Action done = m_PendingDone;
                m_PendingDone = null;
                if (done != null) Engine.Post(done);
            }

            public void ConfirmPendingPurchase(Product product) { m_Pending.Remove(product); }

            public void InitiatePurchase(IAPButton button)
            {
                Product product = GetProduct(button.productId);
                bool allow = m_AllowNext && product != null;
                if (allow) m_AllowNext = false;
                Engine.Post(() =>
                {
                    if (button == null) return;
                    if (!allow)
                    {
                        var failure = new PurchaseFailureDescription(button.productId, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined, "Payment not made");
                        button.OnPurchaseFailed(product ?? new Product(new ProductDefinition(button.productId), new ProductMetadata("", 0m, "USD")), failure.reason);
                        return;
                    }
                    product.transactionID = "GPA.0000-" + (++m_Transactions);
                    product.receipt = GooglePlayReceipt(product);
                    button.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            // Unified receipt {Store, TransactionID, Payload}; the Google Play payload is {json, signature}.
            static string GooglePlayReceipt(Product product)
            {
                string json = JsonSerializer.Serialize(new Dictionary<string, object> {
                    { "orderId", product.transactionID }, { "packageName", "com.example.wordgame" }, { "productId", product.definition.id },
                    { "purchaseTime", 0 }, { "purchaseState", 0 }, { "purchaseToken", "token-" + product.transactionID } });
                // The signature is the fixed text "unsigned", where a real Google Play receipt
                // carries the store's signature of the json.
                string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", "unsigned" } });
                return JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "GooglePlay" }, { "TransactionID", product.transactionID }, { "Payload", payload } });
            }

            // Test hook: the next purchase succeeds, with a Google Play receipt for the product.
            public void AllowNextPurchase() { m_AllowNext = true; }

            // Test hook: a purchase paid in an earlier run and not yet consumed.
            public void AddPendingPurchase(string productID)
            {
                Product product = GetProduct(productID);
                product.transactionID = "GPA.0000-" + (++m_Transactions);
                product.receipt = GooglePlayReceipt(product);
                m_Pending.Add(product);
            }

            // Test hook: forgets the store manager.
            public static void Reset() { s_Instance = null; }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public class PurchaseFailureDescription
    {
        public string productId { get; private set; }
        public PurchaseFailureReason reason { get; private set; }
        public string message { get; private set; }
        public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message) { this.productId = productId; this.reason = reason; this.message = message; }
    }
}
