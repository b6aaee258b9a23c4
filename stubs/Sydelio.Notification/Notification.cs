// Stand-in for the device's local notifications plugin (namespace Sydelio.Notification); not its code.
// Nothing reaches a device: what is scheduled is kept in Notification.Scheduled and written to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sydelio.Notification
{
    public static class Notification
    {
        public class Entry
        {
            public int Id;
            public DateTime FireTime;
        }

        /// <summary>The notifications scheduled and not cancelled, in the order they were sent.</summary>
        public static readonly List<Entry> Scheduled = new List<Entry>();

        public static void SendNotification(int id, long delayMs, string title, string message, Color32 color)
        {
            var entry = new Entry
            {
                Id = id,
                FireTime = DateTime.Now.AddMilliseconds(delayMs)
            };
            Scheduled.Add(entry);
            Debug.Log("[notification] #" + id + " at " + entry.FireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + title + " - " + message);
        }

        /// <summary>Cancels the scheduled notifications with this id.</summary>
        public static void CancelNotification(int id)
        {
            Scheduled.RemoveAll(e => e.Id == id);
        }

        /// <summary>Clears the notifications already shown, those whose time has come.</summary>
        public static void ClearNotifications()
        {
            var now = DateTime.Now;
            Scheduled.RemoveAll(e => e.FireTime <= now);
        }
    }
}
