/*
 * Schedules local notifications while the app is in the background and cancels them when it
 * returns. Each registered source reports how many seconds remain until its event. On pause, or on
 * quit when not already paused, every source with a positive delay gets a notification with a
 * localized title. All registered ids are cancelled on resume, or on pause when notifications are
 * off in settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valtetia;

public class NotificationData
{
    /// <summary>
    /// Cast to int to identify the notification when scheduling and cancelling.
    /// </summary>
    public Notification ID;
    public String title;
    public INotificationSource source;
}

public class NotificationManager : MonoBehaviour
{
    private bool paused = false;
    private List<NotificationData> sources = new List<NotificationData>();

    void Awake()
    {
    }

    public void AddNotification(Notification ID, String title, INotificationSource source)
    {
        NotificationData data = new NotificationData();
        data.ID = ID;
        data.title = title;
        data.source = source;
        sources.Add(data);
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        bool notificationsAllowed = Singleton<GameEngine>.Instance.Settings.Notifications;
        // Any call other than a pause with notifications enabled cancels all, including resume and
        // a pause with notifications switched off.
        if (pauseStatus && notificationsAllowed)
        {
            ScheduleAllNotifications();
        }
        else
        {
            CancelAllNotifications();
        }
        // Remembered so OnApplicationQuit does not schedule again after a pause already handled
        // it.
        paused = pauseStatus;
    }

    public void OnApplicationQuit()
    {
        bool notificationsAllowed = Singleton<GameEngine>.Instance.Settings.Notifications;
        if (!paused && notificationsAllowed)
        {
            ScheduleAllNotifications();
        }
    }

    private void ScheduleAllNotifications()
    {
        foreach (NotificationData data in sources)
        {
            // Sources whose delay is zero or negative get no notification.
            if (data.source.GetDelayInSeconds() > 0)
            {
                ScheduleNotification(data);
            }
        }
    }

    private void CancelAllNotifications()
    {
        foreach (NotificationData data in sources)
        {
            // Cancels every registered id, whether or not it was scheduled.
            LocalNotifications.CancelNotificaiton((int)data.ID);
        }
    }

    private void ScheduleNotification(NotificationData data)
    {
        string title = Strings.Get(data.title);
        string message = Strings.Get("LocalNotification.Message");
        // The delay is read again here, so it can differ slightly from the value checked in
        // ScheduleAllNotifications.
        LocalNotifications.ScheduleNotification((int)data.ID, title, message, data.source.GetDelayInSeconds());
    }
}
