/*
 * Shows the coin balance and keeps it current by subscribing to the balance change event in Awake
 * and unsubscribing in OnDestroy, so no destroyed bar stays subscribed. A click opens the shared
 * coin shop popup.
 */
using UnityEngine;

public class MoneyBarScript : MonoBehaviour
{
    public TypogenicText MoneyText;

    GameEngine engine;

    void Awake()
    {
        engine = Singleton<GameEngine>.Instance;

        UpdateMoneyText();
        engine.Money.OnBalanceChanged += UpdateMoneyText;
    }

    void OnDestroy()
    {
        engine.Money.OnBalanceChanged -= UpdateMoneyText;
    }

    void UpdateMoneyText()
    {
        MoneyText.Text = engine.Money.Amount.ToString();
    }

    public void OnMoneyClick()
    {
        Singleton<SoundManager>.Instance.PlayClickSound();
        Singleton<GameEngine>.Instance.CoinShopPopup.Show();
    }
}
