// Stand-in for the OpenIAB store plugin (namespace OnePF), a billing service. Billing is supported and an
// inventory holds what was bought, but a purchase is refused as unpaid unless a test's own call has set
// the store to pay (SetPayingForTests); nothing else makes it pay.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING, VERIFY_ONLY_KNOWN, VERIFY_SKIP }
	public enum SearchStrategy { INSTALLER, BEST_FIT, INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int checkInventoryTimeoutMs, discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames, availableStoreNames;
		public Dictionary<string, string> storeKeys;
		public SearchStrategy storeSearchStrategy;
	}

	public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }
	public static class OpenIAB_iOS { public const string STORE = "appstore"; }

	public class Purchase
	{
		public string Sku { get; private set; }
		public Purchase(string sku) { Sku = sku; }
		public override string ToString() { return "SKU:" + Sku; }
	}

	public class Inventory
	{
		readonly Dictionary<string, Purchase> owned;
		internal Inventory(IEnumerable<Purchase> purchases) { owned = purchases.ToDictionary(p => p.Sku); }
		public List<string> GetAllOwnedSkus() { return owned.Keys.ToList(); }
		public Purchase GetPurchase(string sku) { Purchase p; return owned.TryGetValue(sku, out p) ? p : null; }
		public override string ToString() { return "Inventory: " + string.Join(",", owned.Keys); }
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void InventoryQueried(Inventory i) { queryInventorySucceededEvent?.Invoke(i); }
		internal static void Purchased(Purchase p) { purchaseSucceededEvent?.Invoke(p); }
		internal static void PurchaseFailed(int code, string message) { purchaseFailedEvent?.Invoke(code, message); }
		internal static void Consumed(Purchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
		internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
	}

	public static class OpenIAB
	{
		static readonly List<Purchase> owned = new List<Purchase>();
		static bool paying;

		/// <summary>For a test's own use only: the store takes payment from now on.</summary>
		public static void SetPayingForTests(bool pay) { paying = pay; }

		/// <summary>
		/// This stub ignores its arguments; OpenIAB itself records which store SKU each app SKU
		/// maps to.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku) { }
		/// <summary>
		/// This stub reports billing supported at once, whatever the options; OpenIAB first
		/// connects to a store and may report it unsupported.
		/// </summary>
		public static void init(Options options) { OpenIABEventManager.BillingSupported(); }
		/// <summary>
		/// This stub answers within the call, listing only purchases made through it since startup
		/// whose SKUs are asked for.
		/// </summary>
		public static void queryInventory(string[] inAppSkus) { OpenIABEventManager.InventoryQueried(new Inventory(owned.Where(p => inAppSkus.Contains(p.Sku)).ToList())); }
		public static void purchaseProduct(string sku, string developerPayload)
		{
			// The store answers on a later frame, as the real one does.
			if (!paying) { UnityEngine.Engine.Later(() => OpenIABEventManager.PurchaseFailed(-1005, "Payment not made")); return; }
			var p = new Purchase(sku);
			owned.Add(p);
			UnityEngine.Engine.Later(() => OpenIABEventManager.Purchased(p));
		}
		public static void consumeProduct(Purchase purchase)
		{
			// This stub answers within the call; OpenIAB answers once the store replies.
			if (purchase == null || !owned.Remove(purchase)) { OpenIABEventManager.ConsumeFailed("not owned"); return; }
			OpenIABEventManager.Consumed(purchase);
		}
	}
}
