// Stand-in for the OpenIAB in-app billing plugin (namespace OnePF): OpenIAB's calls, its options,
// the store names, Purchase, Inventory and OpenIABEventManager, the object the game instantiates
// from a prefab and whose static events carry the store's answers. No store takes money here:
// every purchase the game starts fails. The store answers on a later frame, as a phone's store
// does: the answers wait until a live OpenIABEventManager's next Update raises them. Only the
// host's or a test's OnePF.StandIn.BillingStore can complete a purchase or own products.
using System;
using System.Collections.Generic;
using System.Linq;
using OnePF.StandIn;
using UnityEngine;

namespace OnePF
{
    public enum OptionsVerifyMode { VERIFY_ONLY_KNOWN }

    public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

    public class Options
    {
        public OptionsVerifyMode verifyMode;
        public SearchStrategy storeSearchStrategy;
        public string[] prefferedStoreNames = new string[0];
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }

    public class Purchase
    {
        internal Purchase(string sku) { Sku = sku; }
        public string Sku { get; private set; }
    }

    public class Inventory
    {
        private readonly List<Purchase> purchases;
        internal Inventory(IEnumerable<Purchase> purchases) { this.purchases = purchases.ToList(); }
        public List<Purchase> GetAllPurchases() { return new List<Purchase>(purchases); }
    }

    public static class OpenIAB
    {
        public static void init(Options options)
        {
            BillingStore.Options = options;
            BillingStore.Post(OpenIABEventManager.RaiseBillingSupported);
        }

        public static void mapSku(string sku, string storeName, string storeSku) { }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            bool ready = BillingStore.Options != null;
            int code = ready ? BillingStore.ErrorUserCancelled : BillingStore.ErrorBillingUnavailable;
            string reason = ready ? "The purchase was not paid" : "Billing is not initialized";
            BillingStore.Post(() => OpenIABEventManager.RaisePurchaseFailed(code, reason));
        }

        public static void queryInventory()
        {
            var owned = BillingStore.OwnedPurchases.Select(s => new Purchase(s)).ToList();
            BillingStore.Post(() => OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory(owned)));
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (purchase != null && BillingStore.OwnedPurchases.Remove(purchase.Sku))
                BillingStore.Post(() => OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase));
            else
                BillingStore.Post(() => OpenIABEventManager.RaiseConsumePurchaseFailed("Item not owned"));
        }

        public static void restoreTransactions()
        {
            if (BillingStore.Options == null)
            {
                BillingStore.Post(() => OpenIABEventManager.RaiseRestoreFailed("Billing is not initialized"));
                return;
            }
            foreach (var sku in BillingStore.OwnedPurchases.ToList())
                BillingStore.Post(() => OpenIABEventManager.RaiseTransactionRestored(sku));
        }
    }

    /// <summary>Receives the store's answers; its static events are what the game subscribes to.</summary>
    public class OpenIABEventManager : MonoBehaviour
    {
        public static event Action billingSupportedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> transactionRestoredEvent;
        public static event Action<string> restoreFailedEvent;

        private void Awake()
        {
            // The store's messages find this object by name, in every scene.
            gameObject.name = GetType().Name;
            DontDestroyOnLoad(gameObject);
        }

        private void Update() { BillingStore.Deliver(); }

        internal static void RaiseBillingSupported() { var e = billingSupportedEvent; if (e != null) e(); }
        internal static void RaisePurchaseSucceeded(Purchase p) { var e = purchaseSucceededEvent; if (e != null) e(p); }
        internal static void RaisePurchaseFailed(int code, string message) { var e = purchaseFailedEvent; if (e != null) e(code, message); }
        internal static void RaiseConsumePurchaseSucceeded(Purchase p) { var e = consumePurchaseSucceededEvent; if (e != null) e(p); }
        internal static void RaiseConsumePurchaseFailed(string message) { var e = consumePurchaseFailedEvent; if (e != null) e(message); }
        internal static void RaiseQueryInventorySucceeded(Inventory i) { var e = queryInventorySucceededEvent; if (e != null) e(i); }
        internal static void RaiseTransactionRestored(string sku) { var e = transactionRestoredEvent; if (e != null) e(sku); }
        internal static void RaiseRestoreFailed(string message) { var e = restoreFailedEvent; if (e != null) e(message); }

        internal static void ClearEvents()
        {
            billingSupportedEvent = null; purchaseSucceededEvent = null; purchaseFailedEvent = null;
            consumePurchaseSucceededEvent = null; consumePurchaseFailedEvent = null; queryInventorySucceededEvent = null;
            transactionRestoredEvent = null; restoreFailedEvent = null;
        }
    }
}

namespace OnePF.StandIn
{
    /// <summary>The store's side, for the host and tests.</summary>
    public static class BillingStore
    {
        public const int ErrorUserCancelled = 1;
        public const int ErrorBillingUnavailable = 3;

        private static readonly List<Action> pending = new List<Action>();

        /// <summary>The products the player owns and has not consumed; queryInventory and restoreTransactions report these.</summary>
        public static readonly List<string> OwnedPurchases = new List<string>();

        /// <summary>The options the game last passed to OpenIAB.init (null before init).</summary>
        public static Options Options { get; internal set; }

        /// <summary>
        /// Test only: the player pays for a product. It becomes owned, and purchaseSucceededEvent is
        /// raised with it on the next frame.
        /// </summary>
        public static void CompletePurchase(string sku)
        {
            OwnedPurchases.Add(sku);
            var purchase = new Purchase(sku);
            Post(() => OpenIABEventManager.RaisePurchaseSucceeded(purchase));
        }

        /// <summary>Forgets owned products, waiting answers, options and the game's subscriptions.</summary>
        public static void Reset()
        {
            pending.Clear();
            OwnedPurchases.Clear();
            Options = null;
            OpenIABEventManager.ClearEvents();
        }

        internal static void Post(Action answer) { pending.Add(answer); }

        // Raises the answers that were waiting when this frame began; answers they cause wait for the next.
        internal static void Deliver()
        {
            for (int n = pending.Count; n > 0 && pending.Count > 0; n--)
            {
                var answer = pending[0];
                pending.RemoveAt(0);
                answer();
            }
        }
    }
}
