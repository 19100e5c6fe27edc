// Stand-in for the Unity IAP package with the Google Play store behind it: the store's catalogue gives each product the
// game registers its price; a purchase is answered unpaid (failed). Only test code sets paidPurchases; a paid purchase
// gives a Google Play receipt (Store, TransactionID, Payload{json, signature}) and stays pending until confirmed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        /// <summary>
        /// The module argument is ignored in this stub; in Unity IAP the module supplies the stores
        /// that the builder is configured for.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// The product type is dropped here, so no product carries one, while Unity IAP keeps the
        /// type in each product's definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) { if (!ids.Contains(id)) ids.Add(id); return this; }
    }

    public class ProductDefinition { public string id { get; internal set; } }
    public class ProductMetadata { public string localizedPriceString { get; internal set; } }
    public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Here the listener is answered at once, inside this call; Unity IAP answers later, once
        /// the store has replied with its products.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new GooglePlayStore(listener);
            foreach (string id in builder.ids)
            {
                var p = new Product();
                p.definition.id = id;
                p.availableToPurchase = GooglePlayStore.Catalogue.TryGetValue(id, out decimal price);
                // The price is formatted in US dollars with the en-US culture, whereas Unity IAP
                // gives the price string that the store localizes for the user.
                p.metadata.localizedPriceString = p.availableToPurchase ? price.ToString("C", CultureInfo.GetCultureInfo("en-US")) : "";
                store.products.all.Add(p);
            }
            // The extensions argument is null in this stub, whereas Unity IAP passes a provider of
            // store extensions.
            if (store.products.all.Any(p => p.availableToPurchase)) listener.OnInitialized(store, null);
            else listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
        }
    }

    class GooglePlayStore : IStoreController, IExtensionProvider
    {
        // The store console's catalogue: product id and price in USD.
        internal static readonly Dictionary<string, decimal> Catalogue = new Dictionary<string, decimal>
        {
            ["diamonds_a"] = 0.99m, ["diamonds_b"] = 2.99m, ["diamonds_c"] = 4.99m, ["diamonds_d"] = 9.99m,
            ["diamonds_e"] = 19.99m, ["package_a"] = 4.99m, ["package_b"] = 9.99m
        };
        /// <summary>Purchases still to be answered paid; set by tests only.</summary>
        internal static int paidPurchases;
        static readonly RSA key = RSA.Create(2048);
        /// <summary>The app's licence key as the store's console gives it to the game's server.</summary>
        internal static byte[] PublicKey => key.ExportSubjectPublicKeyInfo();

        readonly IStoreListener listener;
        readonly HashSet<Product> pending = new HashSet<Product>();
        public ProductCollection products { get; } = new ProductCollection();

        public GooglePlayStore(IStoreListener listener) { this.listener = listener; }

        // The store's payment sheet answers a second later.
        public void InitiatePurchase(Product product) => Engine.Later(1f, () => Answer(product));

        void Answer(Product product)
        {
            if (product == null || !product.availableToPurchase) { listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable); return; }
            if (pending.Contains(product)) { listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending); return; }
            if (paidPurchases <= 0) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            paidPurchases--;
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["orderId"] = "GPA." + RandomNumberGenerator.GetInt32(1000, 9999) + "-" + RandomNumberGenerator.GetInt32(1000, 9999),
                ["packageName"] = Application.identifier, ["productId"] = product.definition.id,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), ["purchaseState"] = 0,
                ["developerPayload"] = "", ["purchaseToken"] = token
            });
            string signature = Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(json), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = json, ["signature"] = signature });
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { ["Store"] = "GooglePlay", ["TransactionID"] = token, ["Payload"] = payload });
            pending.Add(product);
            if (listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }) == PurchaseProcessingResult.Complete) pending.Remove(product);
        }

        public void ConfirmPendingPurchase(Product product) => pending.Remove(product);
    }
}
