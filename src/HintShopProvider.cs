/*
 * Shared buying rule for hint shops: the item is bought with in-game money when the balance covers
 * its price, otherwise the coin shop opens. Subclasses choose which balance receives the quantity.
 */
using UnityEngine;

public abstract class HintShopProvider : AbstractShopProvider
{
    public override bool TryToBuy(Item item)
    {
        if (CanBuy(item))
        {
            BuyGoods(item);
            return true;
        }
        
        OpenCoinsShop();
        return false;
    }

    public bool CanBuy(Item item)
    {
        return GameEngine.Instance.Money.Amount >= item.Price;
    }

    private void BuyGoods(Item item)
    {
        SoundManager.Instance.PlayBuyItemSound();
        GameEngine.Instance.Money.Take((int)item.Price);

        // The title is parsed as the quantity: title "5" credits five.
        UpdateItemCount(int.Parse(item.Title));
    }

    protected virtual void UpdateItemCount(int count)
    {
        
    }

    private void OpenCoinsShop()
    {
        GameEngine.Instance.CoinShopPopup.Show();
    }
}
