// Stand-in for UnityEngine.Purchasing (Unity IAP): a store that knows the products the game adds, at
// "$0.99" USD each, and answers unpaid: every purchase fails with PaymentDeclined. Only a test's own call
// to UnityPurchasing.ApproveForTest delivers a product; Apple's restore finds nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown,
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string currencyCode)
		{
			localizedPriceString = priceString;
			isoCurrencyCode = currencyCode;
		}

		public string localizedPriceString { get; }
		public string isoCurrencyCode { get; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase { get { return true; } }
	}

	public class ProductCollection
	{
		readonly List<Product> all = new List<Product>();

		internal void Add(Product product) { all.Add(product); }

		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; }
	}

	/// Store-specific ids of one product: `new IDs { { "com.x.y", AppleAppStore.Name }, ... }`.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) ids.Add(new KeyValuePair<string, string>(store, id));
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new ProductDefinition(id, id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		const string PriceString = "$0.99";
		const string CurrencyCode = "USD";

		static IStoreListener listener;
		static StoreController controller;

		/// Answers at once: OnInitialized with the builder's products, or OnInitializeFailed when it has none.
		public static void Initialize(IStoreListener storeListener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				storeListener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new StoreController(storeListener);
			foreach (ProductDefinition definition in builder.products)
				store.products.Add(new Product(definition, new ProductMetadata(PriceString, CurrencyCode)));
			listener = storeListener;
			controller = store;
			storeListener.OnInitialized(store, new ExtensionProvider());
		}

		/// For tests only (nothing in the game or the host calls it): the store approves a purchase of the
		/// product, as a paid store would, and hands it to the initialized listener's ProcessPurchase.
		/// False when no listener is initialized or the product is unknown.
		public static bool ApproveForTest(string productId)
		{
			Product product = controller?.products.WithID(productId);
			if (product == null) return false;
			listener.ProcessPurchase(new PurchaseEventArgs(product));
			return true;
		}

		sealed class StoreController : IStoreController
		{
			readonly IStoreListener owner;

			public StoreController(IStoreListener owner) { this.owner = owner; }

			public ProductCollection products { get; } = new ProductCollection();

			/// The store answers unpaid: the purchase fails at once.
			public void InitiatePurchase(Product product)
			{
				if (product == null) { Debug.LogError("InitiatePurchase: no product"); return; }
				owner.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		sealed class ExtensionProvider : IExtensionProvider
		{
			readonly AppleExtensions apple = new AppleExtensions();

			public T GetExtension<T>() { return apple is T extension ? extension : default(T); }
		}

		/// Restoring finds no earlier purchases.
		sealed class AppleExtensions : IAppleExtensions
		{
			public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(true); }
		}
	}
}
