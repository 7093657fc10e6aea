// Stand-in for UnityEngine.Purchasing (billing): initialises with the given products, every purchase fails unpaid.
// Prices (USD) by the order products are added: 1.99, 0.99, 0.99, 1.99, 2.99, 3.99; any further one 0.99.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum InitializationFailureReason { }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(decimal price) { localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture); }
        public string localizedPriceString { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
    }

    public class ProductCollection
    {
        public ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
        public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The product type is ignored and only the id is stored, so consumable and non-consumable
        /// products act the same here.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized is called inside Initialize, before it returns; Unity IAP calls the
            // listener back later.
            decimal[] prices = { 1.99m, 0.99m, 0.99m, 1.99m, 2.99m, 3.99m };
            Product[] products = new Product[builder.m_Products.Count];
            for (int i = 0; i < products.Length; i++)
                products[i] = new Product(builder.m_Products[i], new ProductMetadata(i < prices.Length ? prices[i] : 0.99m));
            UnpaidStore store = new UnpaidStore(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store without payment: purchases are declined, restores find nothing.</summary>
    class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener m_Listener;

        public UnpaidStore(IStoreListener listener, ProductCollection products) { m_Listener = listener; this.products = products; }

        public ProductCollection products { get; }

        /// <summary>
        /// No store is contacted. OnPurchaseFailed runs inside this call, with ProductUnavailable
        /// for an unknown id, and ProcessPurchase is never called.
        /// </summary>
        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            m_Listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

        /// <summary>
        /// Calls back false at once without contacting any store.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { callback(false); }
    }
}
