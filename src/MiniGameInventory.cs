/*
 * Shows the current mini-game's level in the inventory header, taking the game type from the main
 * camera's view.
 */
using UnityEngine;

using SmartLocalization;

public class MiniGameInventory : AbstractInventory 
{
	public TypogenicText Description;

	protected override void SetLevelNumberText ()
	{
        MiniGamesManager.MiniGameType minigameType = Camera.main.GetComponent<MiniGameView>().MinigameType;
        int levelNumber = Singleton<GameEngine>.Instance.miniGamesManager.GetMinigameCurrentLevel(minigameType) + 1;
        // The zero-based level index gets one added, so index 4 prints as "05".
        LevelNumberText.Text = levelNumber.ToString("00");
	}
}
