// Stand-in for Unity IAP (UnityEngine.Purchasing and its .Extension and .Security namespaces),
// as ThirdPartPay, UIDiamondShopMgr, DiamondShopItem, LoadingMgr and GameInit name it.
// This is a plain stand-in store, not Unity IAP: initialization succeeds at once with the products
// asked for (available, blank price strings); every purchase fails with
// PurchaseFailureReason.PaymentDeclined through the listener. No job reaches it today: LoadingMgr
// calls the ThirdPartPay.Init overload that hands back no products without touching the store.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        // src names no value; ThirdPartPay only passes ProductType values through.
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public enum InitializationFailureReason
    {
        // src names no value, and the stand-in store never fails to initialize.
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(string id, bool availableToPurchase)
        {
            definition = new ProductDefinition(id);
            // No store answers with prices here, so the price is blank.
            metadata = new ProductMetadata(string.Empty);
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        // Null: the stand-in store never takes payment.
        public string receipt { get; private set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }
    }

    public class PurchaseEventArgs
    {
        // No purchase is paid here, so the store never hands one on.
        public Product purchasedProduct { get; private set; }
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

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return s_Instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public void AddProduct(string id, ProductType type)
        {
            if (!productIds.Contains(id))
            {
                productIds.Add(id);
            }
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("UnityPurchasing.Initialize " + string.Join(",", builder.productIds));
            var products = new List<Product>();
            foreach (var id in builder.productIds)
            {
                products.Add(new Product(id, true));
            }
            listener.OnInitialized(new StandInStoreController(listener, products.ToArray()), new StandInExtensionProvider());
        }
    }

    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener m_Listener;

        internal StandInStoreController(IStoreListener listener, Product[] products)
        {
            m_Listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            Debug.Log("IStoreController.InitiatePurchase " + productId);
            Product product = Array.Find(products.all, p => p.definition.id == productId);
            if (product == null)
            {
                // An id the store was not set up with: still reported through the listener.
                product = new Product(productId, false);
            }
            m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IExtensionProvider
    {
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
    }
}

namespace UnityEngine.Purchasing.Security
{
    // UIDiamondShopMgr names this namespace (receipt validation) but uses none of its types; C#
    // rejects a using of a namespace that holds no type, so it carries one empty internal class.
    internal static class ReceiptValidation
    {
    }
}
