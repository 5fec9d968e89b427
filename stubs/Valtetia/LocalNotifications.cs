// Stand-in for Valtetia's local notifications plugin: the phone's notifications that the game
// schedules to show later, by id. No phone shows them here: the pending ones are kept in
// Valtetia.StandIn.PhoneNotifications, where a test reads them. As on a phone, scheduling an id
// again replaces the one pending with that id.
using System.Collections.Generic;
using Valtetia.StandIn;

namespace Valtetia
{
    public static class LocalNotifications
    {
        public static void ScheduleNotification(int id, string title, string message, int delaySeconds)
        {
            PhoneNotifications.Pending.RemoveAll(n => n.Id == id);
            PhoneNotifications.Pending.Add(new ScheduledNotification(id, title, message, delaySeconds));
        }

        public static void CancelNotificaiton(int id)
        {
            PhoneNotifications.Pending.RemoveAll(n => n.Id == id);
        }
    }
}

namespace Valtetia.StandIn
{
    public class ScheduledNotification
    {
        internal ScheduledNotification(int id, string title, string message, int delaySeconds)
        {
            Id = id; Title = title; Message = message; DelaySeconds = delaySeconds;
        }

        public int Id { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public int DelaySeconds { get; private set; }

        public override string ToString() { return Id + ": " + Title + " in " + DelaySeconds + " s"; }
    }

    /// <summary>The phone's side, for tests.</summary>
    public static class PhoneNotifications
    {
        /// <summary>The notifications scheduled and not cancelled, in the order they were scheduled.</summary>
        public static readonly List<ScheduledNotification> Pending = new List<ScheduledNotification>();

        public static void Reset() { Pending.Clear(); }
    }
}
