using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Tracks minigame progress and cooldowns. Each minigame type has a fixed ten-level table of reward
/// and cooldown. The player's current level and last win time per type live in the MinigamesData it
/// was given. OnMinigameWin pays the reward for the current level, moves up one level, stamps the
/// win time, and saves through GameEngine. GetDelayInSeconds scans the recorded wins for the
/// shortest cooldown still running.
/// </summary>
public class MiniGamesManager : INotificationSource {
    private GameEngine gameEngine;

    private MinigamesData minigamesData;

    private Dictionary<MiniGameType, MiniGameData[]> data;

    private Dictionary<MiniGameType, int> numberOfLevels;

    /// <summary>
    /// Set to true by MiniGameView when a minigame scene starts.
    /// </summary>
    public bool isMinigamesOpened = false;

    public MiniGamesManager(GameEngine gameEngine, MinigamesData minigamesData)
    {
        this.gameEngine = gameEngine;
        this.minigamesData = minigamesData;

        CreateLevelData();
        // Each type has 10 levels, which matches the length of its table in CreateLevelData.
        numberOfLevels = new Dictionary<MiniGameType, int>();
        numberOfLevels.Add(MiniGameType.CardStack, 10);
        numberOfLevels.Add(MiniGameType.LockPicking, 10);
        numberOfLevels.Add(MiniGameType.CardMove, 10);
    }

    private void CreateLevelData()
    {
        data = new Dictionary<MiniGameType, MiniGameData[]>();

        // Each entry pairs a reward with a cooldown in seconds; GetDelayInSeconds reads the level's
        // CooldownInSeconds, so level 0 has no wait.
        data.Add(MiniGameType.CardStack, new MiniGameData[] {
            new CardStackData(12, 0),
            new CardStackData(14, 300),
            new CardStackData(16, 600),
            new CardStackData(18, 2400),
            new CardStackData(20, 4800),
            new CardStackData(22, 8400),
            new CardStackData(24, 13200),
            new CardStackData(26, 18000),
            new CardStackData(28, 25200),
            new CardStackData(30, 32400)
        });

        data.Add(MiniGameType.LockPicking, new MiniGameData[] {
            new LockPickingData(12, 0),
            new LockPickingData(14, 300),
            new LockPickingData(16, 600),
	        new LockPickingData(18, 2400),
	        new LockPickingData(20, 4800),
	        new LockPickingData(22, 8400),
	        new LockPickingData(24, 13200),
	        new LockPickingData(26, 18000),
	        new LockPickingData(28, 25200),
	        new LockPickingData(30, 32400)
        });

        data.Add(MiniGameType.CardMove, new MiniGameData[] {
            new CardMoveData(12, 0),
            new CardMoveData(14, 300),
            new CardMoveData(16, 600),
            new CardMoveData(18, 2400),
            new CardMoveData(20, 4800),
            new CardMoveData(22, 8400),
            new CardMoveData(24, 13200),
            new CardMoveData(26, 18000),
            new CardMoveData(28, 25200),
	        new CardMoveData(30, 32400)
        });
    }

    public MiniGameData GetMinigameCurrentData(MiniGameType miniGameType)
    {
        MiniGameData[] miniGameData = data[miniGameType];
        int currentLevel = GetMinigameCurrentLevel(miniGameType);
        // Once the level reaches the table length, for example after ten wins, there is no data
        // and null is returned.
        if (currentLevel < miniGameData.Length)
        {
            return miniGameData[currentLevel];
        }
        return null;
    }

    public int GetNumberOfLevels(MiniGameType miniGameType)
    {
        return numberOfLevels[miniGameType];
    }

    public int GetMinigameCurrentLevel(MiniGameType miniGameType)
    {
        int value;
        // A type with no stored level counts as level 0.
        if (!minigamesData.currentLevel.TryGetValue(miniGameType, out value))
        {
            value = 0;
        }
        return value;
    }

    public void OnMinigameWin(MiniGameType miniGameType)
    {
        int value;
        if (!minigamesData.currentLevel.TryGetValue(miniGameType, out value))
        {
            value = 0;
        }

        // The reward comes from the level before the increment, for example the first CardStack
        // win pays 12 and moves to level 1.
        gameEngine.Money.Give(data[miniGameType][GetMinigameCurrentLevel(miniGameType)].Reward);

        value++;
        minigamesData.currentLevel[miniGameType] = value;
        // The win time is stored so the new level's cooldown can be measured from it, for example
        // 300 s after that first win.
        minigamesData.lastWinTime[miniGameType] = gameEngine.CurrentTime.Value;
        gameEngine.SaveProperties();
    }

    public DateTime GetMinigameLastWinTime(MiniGameType miniGameType)
    {
        DateTime value;
        if (minigamesData.lastWinTime.TryGetValue(miniGameType, out value))
        {
            return value;
        }
        // DateTime(1,1,1) is DateTime.MinValue, so a type that has never been won counts as having
        // no cooldown left.
        return new DateTime(1,1,1);
    }

    public void ResetMinigameLastWinTime(MiniGameType miniGameType)
    {
        // new DateTime() is the same minimum value, so after the reset the cooldown counts as
        // elapsed and the change is saved.
        minigamesData.lastWinTime[miniGameType] = new DateTime();
        gameEngine.SaveProperties();
    }

    public int GetDelayInSeconds()
    {
        int delay = int.MaxValue;
        // Only types with a stored win time are checked; others cannot be cooling down.
        foreach (var miniGameType in this.minigamesData.lastWinTime.Keys) {
            DateTime lastWinTime = GetMinigameLastWinTime(miniGameType);
            MiniGameData nextMiniGameData = GetMinigameCurrentData(miniGameType);
            // Types past their last level are skipped.
            if (nextMiniGameData == null) {
                continue;
            }
            var endTime = lastWinTime.AddSeconds(nextMiniGameData.CooldownInSeconds);

            var now = gameEngine.CurrentTime.Value;
            double timeLeft = (endTime - now).TotalSeconds;

            // Only positive times are kept, and the smallest one wins. For example, with 200 s and
            // 4000 s remaining it returns 200, and 199.7 s is cut to 199.
            if (timeLeft > 0 && timeLeft < delay) {
                delay = (int)timeLeft;
            }
        }
        // The int.MaxValue sentinel becomes 0 when no cooldown is running.
        return delay == int.MaxValue ? 0 : delay;
    }

    /// <summary>
    /// LockPicking is the first member, so it is the default value of this enum.
    /// </summary>
    public enum MiniGameType {
        LockPicking,
        CardStack,
        CardMove
    }

}
