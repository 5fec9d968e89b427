/*
 * A popup that shows a reward number in its text. OK plays the click sound and hides the popup.
 */
using UnityEngine;

public class VideoBannerRewardPopUp : Popup
{
    public TypogenicText RewardText;

    public void OnOkClick(EventData eventData)
    {
        Singleton<SoundManager>.Instance.Click.Play();
        Hide();
    }

    public void SetReward(int reward)
    {
        RewardText.Text = reward.ToString();
    }
}
