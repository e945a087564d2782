// Stand-in for Unity Mobile Notifications on Android (Unity.Notifications.Android): the device's local notification
// service. A scheduled notification is written to the log with its fire time, and kept until cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance
    {
        Default = 3
    }

    public class AndroidNotificationChannel
    {
        public AndroidNotificationChannel(string id, string name, string description, Importance importance)
        {
            Id = id;
        }

        public string Id { get; set; }
    }

    public struct AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        private static readonly HashSet<string> _channels = new HashSet<string>();
        private static readonly Dictionary<int, AndroidNotification> _scheduled = new Dictionary<int, AndroidNotification>();
        private static int _lastId;

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            _channels.Add(channel.Id);
        }

        /// <summary>
        /// The notification's id; a channel that was never registered takes nothing (-1), as on the device.
        /// </summary>
        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            if (!_channels.Contains(channelId))
            {
                Debug.LogError("[Notifications] no channel " + channelId);
                return -1;
            }
            _scheduled[++_lastId] = notification;
            Debug.Log("[Notifications] scheduled #" + _lastId + " at " + notification.FireTime.ToString("yyyy-MM-dd HH:mm:ss")
                + ": " + notification.Title + " - " + notification.Text);
            return _lastId;
        }

        public static void CancelScheduledNotification(int id)
        {
            if (_scheduled.Remove(id))
            {
                Debug.Log("[Notifications] cancelled #" + id);
            }
        }

        public static void CancelAllScheduledNotifications()
        {
            foreach (var id in new List<int>(_scheduled.Keys))
            {
                CancelScheduledNotification(id);
            }
        }
    }
}
