/// <summary>
/// Tells the notification manager how long until its event is due; zero or less means not ahead.
/// </summary>
public interface INotificationSource
{
    int GetDelayInSeconds();
}
