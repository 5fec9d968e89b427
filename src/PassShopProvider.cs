/*
 * Hint shop for passes: lists pass offers and credits the bought quantity to the pass balance.
 */
using UnityEngine;

public class PassShopProvider : HintShopProvider 
{
    public override Item[] CreateShopItems()
    {
        return ShopItemsData.GetPassShopItems();
    }
    
    protected override void UpdateItemCount(int count)
    {
        GameEngine.Instance.Hints.PassCount.Give(count);
    }
}
