// Stand-in for the phone's local notification API: keeps the pending notifications of this run and logs each one scheduled and cancelled.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DeviceNotificationSdk
{
    public static class DeviceNotifications
    {
        private class Pending
        {
            public int id;
            public string activityClassName;
            public string title;
            public string message;
        }

        private static readonly List<Pending> pending = new List<Pending>();
        private static int lastId;

        /// <summary>Returns the notification's id. A null sound is the device's default sound.</summary>
        public static int Schedule(string activityClassName, string title, string message, int delaySeconds, string sound)
        {
            var notification = new Pending { id = ++lastId, activityClassName = activityClassName, title = title, message = message };
            pending.Add(notification);
            Debug.Log("[Notifications] scheduled #" + notification.id + " in " + delaySeconds + " s: \"" + title + "\" \"" + message
                + "\", sound " + (sound ?? "default") + ", opens " + activityClassName);
            return notification.id;
        }

        /// <summary>Cancels the pending notifications that open the given activity.</summary>
        public static void CancelAll(string activityClassName)
        {
            foreach (var notification in pending.Where(n => n.activityClassName == activityClassName).ToList())
            {
                pending.Remove(notification);
                Debug.Log("[Notifications] cancelled #" + notification.id + ": \"" + notification.title + "\" \"" + notification.message + "\"");
            }
        }
    }
}
