// Stand-in for Unity IAP (a billing service, not available here): Initialize hands the builder's
// products to OnInitialized; InitiatePurchase answers OnPurchaseFailed, unpaid. Nothing here can
// make a purchase succeed: only a test's own call of ProcessPurchase does. The receipt validator
// refuses every receipt, and the store key classes give empty data.
// A test may pay for the next purchase (UnityPurchasing.PayNextPurchase); no setting or command can.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum AndroidStore { GooglePlay }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) ids.Add(new KeyValuePair<string, string>(store, id));
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class StandardPurchasingModule
    {
        /// <summary>
        /// Fixed to Google Play; in Unity IAP this follows the store the build targets.
        /// </summary>
        public AndroidStore androidStore { get { return AndroidStore.GooglePlay; } }

        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }

        public string storeSpecificId { get; internal set; }

        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; } = string.Empty;

        public string localizedDescription { get; internal set; } = string.Empty;

        public string isoCurrencyCode { get; internal set; } = string.Empty;

        public decimal localizedPrice { get; internal set; }

        public string localizedPriceString { get; internal set; } = string.Empty;
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; } = new ProductMetadata();

        /// <summary>
        /// Always true here; Unity IAP takes it from the store's answer at initialization.
        /// </summary>
        public bool availableToPurchase { get { return true; } }

        public string transactionID { get; internal set; } = string.Empty;

        public string receipt { get; internal set; } = string.Empty;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = id;
            foreach (KeyValuePair<string, string> pair in storeIDs)
            {
                // Only the Google Play id is kept, because the store is always Google Play here;
                // Unity IAP keeps an id per store and uses the one for the current store.
                if (pair.Key == GooglePlay.Name) storeId = pair.Value;
            }
            Products.Add(new ProductDefinition { id = id, storeSpecificId = storeId, type = type });
            return this;
        }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products) { all = products; }

        public Product[] all { get; }

        public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product, string payload);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        private sealed class Store : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;

            internal Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product, string payload)
            {
                if (paidByTest)
                {
                    paidByTest = false;
                    // The returned result is ignored, so Pending holds nothing back; Unity IAP
                    // keeps a pending purchase until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }
                Debug.Log("Billing: purchase of " + product.definition.id + " asked; not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        private static bool paidByTest;

        /// <summary>For tests only: the next purchase is paid.</summary>
        public static void PayNextPurchase() { paidByTest = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = builder.Products.ConvertAll(d => new Product(d)).ToArray();
            Store store = new Store(listener, new ProductCollection(products));
            // Answers at once and can never fail; Unity IAP answers after the store replies and
            // may call OnInitializeFailed.
            listener.OnInitialized(store, store);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>Refuses every receipt.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("receipt refused");
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
