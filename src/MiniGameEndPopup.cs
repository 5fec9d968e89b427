/*
 * Popup shown after a mini-game that displays the reward and returns to the map on OK.
 */
using UnityEngine;

public class MiniGameEndPopup : Popup 
{
	public TypogenicText RewardText;

	public void OnOkClick(EventData eventData)
	{
		Singleton<SoundManager>.Instance.Click.Play();
		Singleton<SceneManager>.Instance.Load("MapScene");
	}

	public void SetReward(int reward)
	{
		RewardText.Text = reward.ToString ();
	}
}
