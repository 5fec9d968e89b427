/*
 * Coin shop: starts a store purchase for the item's SKU, logs it, and reports success as soon as
 * the purchase is requested.
 */
using UnityEngine;

public class CoinShopProvider : AbstractShopProvider
{
    public override Item[] CreateShopItems()
    {
        return ShopItemsData.GetCoinShopItems();
    }

    public override bool TryToBuy(Item item)
    {
        PurchaseManager purchaseManager = GameEngine.Instance.purchaseManager;
        purchaseManager.PurchaseProduct(item.SKU);
        GameEngine.Instance.analyticsManager.LogCoinsPurchasedEvent(item.SKU);
        return true;
    }
}
