/*
 * Hint shop for codelights: lists codelight offers and credits the bought quantity to the
 * codelight balance.
 */
using UnityEngine;

public class CodelightShopProvider : HintShopProvider 
{
    public override Item[] CreateShopItems()
    {
        return ShopItemsData.GetCodelightsShopItems();
    }
    
    protected override void UpdateItemCount(int count)
    {
        GameEngine.Instance.Hints.CodelightCount.Give(count);
    }
}
