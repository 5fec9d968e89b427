/// <summary>
/// Local notification kinds; each value is also the notification's id on the device.
/// </summary>
public enum Notification
{
    QuestReady = 1,
    MinigameReady = 2,
    WheelOfFortuneReady = 3
}
