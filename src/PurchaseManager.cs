using System;
using System.Collections.Generic;

using UnityEngine;

using OnePF;

#if !UNITY_IOS
using SmartLocalization;
#endif

public class PurchaseManager
{
	const string COINS = "coins";
    const string UNLOCK = "unlock";


    GameEngine gameEngine;
    ErrorPopup errorPopup;

	Item[] coinShopItems;
    Item[] unlockShopItems;

	public PurchaseManager(GameEngine gameEngine )
	{
		this.gameEngine = gameEngine;

		coinShopItems = ShopItemsData.GetCoinShopItems();
        unlockShopItems = ShopItemsData.GetUnlockShopItems();

		SubscribeToEvents ();

		InitOpenIAB ();
	}

	void InitOpenIAB()
	{
		var options = new Options();
		
		options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;
		options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

		options.prefferedStoreNames = new string[]{OpenIAB_Android.STORE_GOOGLE, OpenIAB_iOS.STORE};

		options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		
		OpenIAB.init(options);

	}
	
	void MapSKUForItems(Item[] items)
	{
		foreach(Item item in items)
		{
			OpenIAB.mapSku(item.SKU, OpenIAB_iOS.STORE, item.SKU);
		}
	}

	//Subscribe to all events
	void SubscribeToEvents() 
	{
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.consumePurchaseSucceededEvent += OnPurchaseConsumed;
		OpenIABEventManager.consumePurchaseFailedEvent += OnPurchaseConsumeFailed;
		OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceded;
		OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
        OpenIABEventManager.transactionRestoredEvent += OnTransactionRestoredEvent;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailedEvent;
    }


    //Purchase product
    public void PurchaseProduct(string sku)
	{
        OpenIAB.purchaseProduct (sku, String.Empty);

	}

    public void RestorePurchases() {
        OpenIAB.restoreTransactions();
    }

	//Event to call after purchase subscription is supported
	void OnBillingSupportedEvent()
	{
		//Query inventory for purchases
		OpenIAB.queryInventory ();
	}

	public void OnPurchaseSucceded(Purchase purchase )
	{
		string sku = purchase.Sku;


        if (sku.Contains(COINS))
            OpenIAB.consumeProduct (purchase);//consume coins product
        else if (sku.Contains(UNLOCK)) {
            ProvideUnlockLocation(sku, true);
        }

    }

    public void OnPurchaseRestored(Purchase purchase) {
        string sku = purchase.Sku;


        if (sku.Contains(COINS))
            OpenIAB.consumeProduct(purchase);//consume coins product
        else if (sku.Contains(UNLOCK)) {
            ProvideUnlockLocation(sku, false);
        }
    }

	void OnPurchaseConsumed(Purchase purchase)
	{
		ProvideCoins (purchase.Sku);
	}

	//Provide purchased items
	public void OnQueryInventorySucceded(OnePF.Inventory inventory)
	{
		if (inventory == null)
			return;

		List<Purchase> p = inventory.GetAllPurchases();
		foreach(Purchase purchase in p)
		{
			OnPurchaseRestored(purchase);
		}
	}

	public void OnPurchaseFailed(int errorCode, string errorMessage)
	{
		ShowErrorPopup(errorMessage);
	}

	public void OnPurchaseConsumeFailed(string errorMessage)
	{
		ShowErrorPopup(errorMessage);
	}
    public void OnRestoreFailedEvent(string errorMessage) {
        ShowErrorPopup(errorMessage);
    }
    public void OnTransactionRestoredEvent(string sku) {
        ProvideUnlockLocation(sku, false);
    }

    #region Helper methods
    void ProvideUnlockLocation(string sku, bool animateOnMap) {
        string id = GetUnlockQuestIdBySKU(sku);
        if(!gameEngine.questManager.GetQuestStatus(id).Equals(QuestStatus.Rewarded))
        {
            gameEngine.analyticsManager.LogLocationUnlockedByPurchaseEvent(id);
            gameEngine.questManager.SkipQuest(id);
            // Юнити тяжело предотвратить вызов метода у объекта, который ещё не инициализировался и обращаться к карте  нечего
            MapView mv = UnityEngine.Object.FindObjectOfType<MapView>();
            if (mv != null)
            {
                mv.UnlockLocation(id, animateOnMap);
            }
        }
    }

	void ProvideCoins(string sku)
	{
		int coins = GetCoinsValueBySKU (sku);
		if (coins > 0){
			gameEngine.Money.Give (coins);
			Singleton<SoundManager>.Instance.PlayBuyCoinsSound();
		}
	}

	int GetCoinsValueBySKU(string sku)
	{
		Item item = Array.Find (coinShopItems, i => i.SKU.Equals (sku));
		if (item != null) {
			return Int32.Parse(item.Title);// amount stored in title
		}
		return 0;
	}

    string GetUnlockQuestIdBySKU(string sku)
    {
        Item item = Array.Find(unlockShopItems, i => i.SKU.Equals(sku));
        string result = null;
        if (item != null) {
            result = item.ID;
        }
        return result;
    }

	void ShowErrorPopup(string message)
	{
		if (errorPopup == null) {
			
			GameObject go = UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/ErrorPopup")) as GameObject;
			errorPopup = go.GetComponent<ErrorPopup> ();

		}
		errorPopup.Show ();
	}


    #endregion
}
