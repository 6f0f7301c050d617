// Stand-in for the OpenIAB billing plugin: no billing service; init reports billing supported, every purchase fails unpaid.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB
	{
		static Dictionary<string, string> skus = new Dictionary<string, string>();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			// Unlike OpenIAB, which keeps one mapping per store, this ignores storeName, so a
			// later call for the same sku replaces its store sku.
			skus[sku] = storeSku;
		}

		public static void init(Options options)
		{
			OpenIABEventManager.OnBillingSupported();
		}

		// Nothing here can pay: a test that needs a paid purchase raises purchaseSucceededEvent itself.
		public static void purchaseProduct(string sku, string developerPayload)
		{
			if (skus.ContainsKey(sku))
				OpenIABEventManager.OnPurchaseFailed(1, "purchase of " + sku + " not paid: no billing service");
			else
				OpenIABEventManager.OnPurchaseFailed(-1, "sku not mapped: " + sku);
		}

		public static void consumeProduct(Purchase purchase)
		{
			// Reports success at once without asking any store, unlike OpenIAB, which can also
			// raise consumePurchaseFailedEvent.
			OpenIABEventManager.OnConsumePurchaseSucceeded(purchase);
		}

		public static void unbindService()
		{
		}
	}

	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "google";
	}

	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public enum OptionsVerifyMode { VERIFY_EVERYTHING }

	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Inventory
	{
	}

	public class Purchase
	{
		public string Sku { get; }

		public Purchase(string sku)
		{
			Sku = sku;
		}
	}

	// Raised only here; billing never pays, so the success/inventory events stay silent unless a test raises them.
#pragma warning disable CS0067
	public class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void OnBillingSupported() => billingSupportedEvent?.Invoke();
		internal static void OnPurchaseFailed(int code, string message) => purchaseFailedEvent?.Invoke(code, message);
		internal static void OnConsumePurchaseSucceeded(Purchase purchase) => consumePurchaseSucceededEvent?.Invoke(purchase);
	}
}
