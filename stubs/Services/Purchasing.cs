// Stand-in for the app store's billing (not its SDK): it knows no prices, and it answers every
// purchase unpaid, through OnPurchaseFailed. Only a test's own call to PayNextPurchase lets the
// next purchase go through.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here, so consumables and unlocks behave the same in this
            // stub; Unity IAP keeps the type on the product's definition.
            products.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        Product[] products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class UnityPurchasing
    {
        static bool paid;

        /// <summary>For a test only: the next purchase goes through as paid.</summary>
        public static void PayNextPurchase() { paid = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized runs at once inside Initialize in this stub, unlike Unity IAP, which
            // answers later, so Purchaser's storeController is already set when its Start returns.
            listener.OnInitialized(new Store(listener, builder.products.ToArray()), new Store(listener, null));
        }

        internal static void Reset() { paid = false; }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, Product[] products)
            {
                this.listener = listener;
                this.products = products;
            }

            public Product[] products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                bool pay = paid;
                paid = false;
                if (pay) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
