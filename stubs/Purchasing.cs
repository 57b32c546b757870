// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that can't be had here.
// The store holds the products the game registers and answers every purchase unpaid. Only a test's
// own call may set PaidForTests, which makes it process the purchase as paid instead.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IPurchasingModule { }
	public interface IExtensionProvider { }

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
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
		public ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
	}

	public class ProductCollection
	{
		public readonly List<Product> all = new List<Product>();
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();
		public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
		public void AddProduct(string id, ProductType type) =>
			products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } });
	}

	public class UnityPurchasing : IStoreController, IExtensionProvider
	{
		/// <summary>Off by default; only a test's own call sets it.</summary>
		public static bool PaidForTests;
		/// <summary>How many times a store was started, and the last one.</summary>
		public static int Initializations;
		public static UnityPurchasing Store;

		IStoreListener listener;
		public ProductCollection products { get; private set; }

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Initializations++;
			Store = new UnityPurchasing { listener = listener, products = builder.products };
			listener.OnInitialized(Store, Store);
		}

		public void InitiatePurchase(Product product)
		{
			if (PaidForTests) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		internal static void Reset() => PaidForTests = false;
	}
}
