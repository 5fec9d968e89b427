/*
 * Tells the notification system how many seconds remain until the fortune wheel can be spun again,
 * counting FortuneWheelCooldown seconds from the last spin.
 */
using System;
using UnityEngine;

public class FortuneWheelManager : INotificationSource
{
    private GameEngine gameEngine;

    public FortuneWheelManager(GameEngine gameEngine)
    {
        this.gameEngine = gameEngine;
    }

    public int GetDelayInSeconds()
    {
        DateTime nextRoundTime = gameEngine.LastSpinTime.AddSeconds(GameEngine.FortuneWheelCooldown);
        DateTime currentTime = gameEngine.CurrentTime.Value;
        // The result turns zero or negative once the cooldown has passed; the cast drops the
        // fraction, so 4.9 seconds left yields 4.
        int seconds = (int)(nextRoundTime - currentTime).TotalSeconds;
        return seconds;
    }
}
