using System;
using System.Collections.Generic;

/// <summary>
/// Saved minigame progress: the current level and the last win time of each minigame.
/// </summary>
[Serializable]
public class MinigamesData
{
    public Dictionary<MiniGamesManager.MiniGameType, int> currentLevel = new Dictionary<MiniGamesManager.MiniGameType, int>();
    public Dictionary<MiniGamesManager.MiniGameType, DateTime> lastWinTime = new Dictionary<MiniGamesManager.MiniGameType, DateTime>();
}
