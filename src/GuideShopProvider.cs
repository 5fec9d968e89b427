/*
 * Hint shop for guide pages: lists guide offers and credits the bought quantity to the guide
 * balance.
 */
using UnityEngine;

public class GuideShopProvider : HintShopProvider 
{
    public override Item[] CreateShopItems()
    {
        return ShopItemsData.GetGuideShopItems();
    }
    
    protected override void UpdateItemCount(int count)
    {
        GameEngine.Instance.Hints.GuideCount.Give(count);
    }
}
