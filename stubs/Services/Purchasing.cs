// Stand-in for Unity IAP (the store's billing service, not part of this build): the store answers every
// purchase unpaid unless a test's own call sets StorePays; receipts are never valid (see Security).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public enum PurchaseFailureReason { PaymentDeclined }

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
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		/// <summary>
		/// The modules are ignored in this stub, whereas Unity IAP uses them to choose the store.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition { id = id, storeSpecificId = id });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		/// <summary>Null until the product is paid for.</summary>
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }

		public Product WithID(string id) { return all.FirstOrDefault(x => x.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; }
	}

	public static class UnityPurchasing
	{
		/// <summary>False: the store declines every payment. Only a test's own call sets it.</summary>
		public static bool StorePays;

		/// <summary>Answers OnInitialized at once, with the builder's products on sale.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = builder.definitions.Select(x => new Product
			{
				definition = x,
				metadata = new ProductMetadata { localizedPriceString = "$0.99" },
				availableToPurchase = true,
			});
			var store = new Store { listener = listener, products = new ProductCollection { all = products.ToArray() } };
			// OnInitialized comes at once, inside this call, whereas Unity IAP answers later,
			// after the store replies.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product product)
			{
				if (!StorePays)
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}

				product.receipt = $"{{\"Store\":\"StandIn\",\"TransactionID\":\"{Guid.NewGuid():N}\",\"Payload\":\"\"}}";
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public T GetExtension<T>() where T : IStoreExtension { return (T)(IStoreExtension)this; }

			/// <summary>Nothing was bought before, so the restore succeeds with nothing to restore.</summary>
			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}
}
