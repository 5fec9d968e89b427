using System;
using UnityEngine;

/// <summary>
/// Shows the wheel's reward; its Content/ConsumeBtn gives the reward, hides the popup and raises
/// OnConsumeAction.
/// </summary>
public class FortuneWheelRewardPopup : Popup
{
    public SpriteRenderer RewardView;
    public TypogenicText AmountText;

    public event Action OnConsumeAction = () => {};

    private FortuneWheel.Sector reward;

    public void Show(FortuneWheel.Sector reward)
    {
        this.reward = reward;
        RewardView.sprite = ItemSprites.GetSprite(reward.ItemId);
        AmountText.Text = reward.Amount.ToString();
        Show();
    }

    public void OnConsumeClick()
    {
        // A tap while the popup animates (a second tap as it hides) gives nothing.
        if (IsAnimating)
            return;
        GameEngine engine = GameEngine.Instance;
        switch (reward.ItemId)
        {
            case "coins":
                engine.Money.Give(reward.Amount);
                break;
            case "pass":
                engine.Hints.PassCount.Give(reward.Amount);
                break;
            case "flashlight":
                engine.Hints.FlashlightCount.Give(reward.Amount);
                break;
            case "codelight":
                engine.Hints.CodelightCount.Give(reward.Amount);
                break;
            case "ink":
                engine.Hints.GuideCount.Give(reward.Amount);
                break;
        }
        Hide();
        OnConsumeAction();
    }
}
