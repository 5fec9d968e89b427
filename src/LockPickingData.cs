/*
 * Presets the shared mini-game record for the lock-picking game with its text keys, icon, scene,
 * and the caller's reward and cooldown.
 */
using UnityEngine;

public class LockPickingData : MiniGameData
{
	public LockPickingData (int pReward, int pCoolDownInSeconds)
	{
		GameName = "Minigame.LockPicking.Name";
		GameDescription = "Minigame.LockPicking.Description";
		IconPath = "Textures/Mini Games/Icon_PickLock";
		SceneName = "LockPickingGameScene";
		Reward = pReward;
		CooldownInSeconds = pCoolDownInSeconds;
	}
}
