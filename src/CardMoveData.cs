/*
 * Presets the shared mini-game record for the card-move game with its text keys, icon, scene, and
 * the caller's reward and cooldown.
 */
using UnityEngine;

public class CardMoveData : MiniGameData
{
	public CardMoveData (int pReward, int pCoolDownInSeconds)
	{
		GameName = "Minigame.CardMove.Name";
		GameDescription = "Minigame.CardMove.Description";
		IconPath = "Textures/Mini Games/Icon_Image";
		SceneName = "CardMoveGameScene";
		Reward = pReward;
		CooldownInSeconds = pCoolDownInSeconds;
	}
}
