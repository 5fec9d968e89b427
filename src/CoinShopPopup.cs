/*
 * Coin shop popup that adds nothing to the base shop popup's setup.
 */
using UnityEngine;

public class CoinShopPopup : ShopPopUp 
{
    protected override void Awake()
    {
        base.Awake();
    }
}
