/*
 * Hint shop for flashlights: lists flashlight offers and credits the bought quantity to the
 * flashlight balance.
 */
using UnityEngine;

public class FlashlightShopProvider : HintShopProvider
{
    public override Item[] CreateShopItems()
    {
        return ShopItemsData.GetFlashlightsShopItems();
    }

    protected override void UpdateItemCount(int count)
    {
        GameEngine.Instance.Hints.FlashlightCount.Give(count);
    }
}
