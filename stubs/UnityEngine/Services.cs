// Stand-in for Unity services that are not rebuilt: Analytics, Purchasing, Advertisements, Social.
// Analytics succeeds and records nothing; purchases fail unpaid and ads are never ready unless a test sets them.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id)
		{
			this.id = id;
		}

		public string id { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; private set; }
	}

	public class ProductCollection
	{
		readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

		internal void Add(Product p)
		{
			byId[p.definition.id] = p;
		}

		public Product WithID(string id)
		{
			Product p;
			return byId.TryGetValue(id, out p) ? p : null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	// the store: every purchase fails as unpaid, unless a test sets PayPurchases
	public class StoreController : IStoreController, IExtensionProvider
	{
		public static bool PayPurchases;

		readonly IStoreListener listener;

		internal StoreController(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			products = new ProductCollection();
			foreach (ProductDefinition d in builder.products)
				products.Add(new Product(d));
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			if (PayPurchases)
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			else
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreController store = new StoreController(listener, builder);
			listener.OnInitialized(store, store);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	// never ready unless a test sets Ready; a shown ad is watched to the end
	public static class Advertisement
	{
		public static bool Ready;

		public static bool IsReady(string placementId = null)
		{
			return Ready;
		}

		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(Ready ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	// the local user signs in at once
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}

namespace UnityEngine
{
	// leaderboards and achievements kept locally; the UI calls only log a line
	public static class Social
	{
		static readonly SocialPlatforms.LocalUser user = new SocialPlatforms.LocalUser();
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static SocialPlatforms.ILocalUser localUser
		{
			get { return user; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
				scores[board] = score;
			callback(user.authenticated);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
				Social.progress[achievementID] = progress;
			callback(user.authenticated);
		}

		public static void ShowLeaderboardUI(string leaderboardID)
		{
			Debug.Log("Leaderboard " + leaderboardID);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Achievements");
		}
	}
}
