/*
 * Presets the shared mini-game record for the card-stack game with its text keys, icon, scene, and
 * the caller's reward and cooldown.
 */
using UnityEngine;

public class CardStackData : MiniGameData
{
	public CardStackData(int pReward, int pCoolDownInSeconds)
	{
		GameName = "Minigame.CardStack.Name";
		GameDescription = "Minigame.CardStack.Description";
		IconPath = "Textures/Mini Games/Icon_Cards";
		SceneName = "CardStackGameScene";
		Reward = pReward;
		CooldownInSeconds = pCoolDownInSeconds;
	}
}
