// Stand-in for the OpenIAB billing plugin (namespace OnePF): not the plugin, and no store is reached.
// It answers unpaid: a purchase fails unless a test's own call has set paid. Events are raised at once,
// on the caller's thread.
using System;
using System.Collections.Generic;

namespace OnePF {
	public enum OptionsVerifyMode { VERIFY_EVERYTHING }
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options {
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public class Inventory { }

	public class Purchase {
		public string Sku { get; internal set; }
		public override string ToString() => "Purchase " + Sku;
	}

	public static class OpenIAB_Android {
		public const string STORE_GOOGLE = "google_play";
	}

	public static class OpenIABEventManager {
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<Inventory> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<Purchase> purchaseSucceededEvent;
		public static Action<int, string> purchaseFailedEvent;
		public static Action<Purchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class OpenIAB {
		static readonly HashSet<string> skus = new HashSet<string>();
		// Only a test's own call sets this; nothing else can.
		internal static bool paid;

		public static void mapSku(string sku, string storeName, string storeSku) { skus.Add(sku); }

		public static void init(Options options) { OpenIABEventManager.billingSupportedEvent?.Invoke(); }

		public static void purchaseProduct(string sku, string developerPayload) {
			if (!skus.Contains(sku)) OpenIABEventManager.purchaseFailedEvent?.Invoke(2, "sku not mapped: " + sku);
			else if (!paid) OpenIABEventManager.purchaseFailedEvent?.Invoke(1, "not paid: " + sku);
			else OpenIABEventManager.purchaseSucceededEvent?.Invoke(new Purchase { Sku = sku });
		}

		public static void consumeProduct(Purchase purchase) { OpenIABEventManager.consumePurchaseSucceededEvent?.Invoke(purchase); }
	}
}
