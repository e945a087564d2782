using System;
using System.Collections.Generic;
using Unity.Notifications.Android;
using UnityEngine;

namespace PushNotifications
{
    /// <summary>
    /// Keeps the notifications that the dispatcher schedules, and hands them to the device while the player is away:
    /// when the app is paused or quits; on return they are taken back. inAds is set while an ad is shown, so that
    /// leaving the app for the ad is not taken for leaving the game.
    /// </summary>
    public class PushNotificationsTracker : MonoBehaviour
    {
        private const string Channel = "reminders";

        public static bool inAds;

        private readonly List<PushNotificationData> _notifications = new List<PushNotificationData>();
        private readonly List<int> _sent = new List<int>();

        /// <summary>
        /// Registers the game's channel and takes back what an earlier run left scheduled: the player is here now.
        /// </summary>
        public void Init()
        {
            AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(Channel, "Reminders", "Come-back reminders", Importance.Default));
            AndroidNotificationCenter.CancelAllScheduledNotifications();
        }

        public void ScheduleNotification(PushNotificationData data)
        {
            _notifications.Add(data);
        }

        public void RemoveAllWithDefId(string id)
        {
            _notifications.RemoveAll(x => x.Id == id);
        }

        private void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                TakeBack();
            }
            else if (!inAds)
            {
                Leave();
            }
        }

        private void OnApplicationQuit()
        {
            Leave();
        }

        private void TakeBack()
        {
            foreach (var id in _sent)
            {
                AndroidNotificationCenter.CancelScheduledNotification(id);
            }
            _sent.Clear();
        }

        private void Leave()
        {
            TakeBack();
            foreach (var data in _notifications)
            {
                _sent.Add(AndroidNotificationCenter.SendNotification(new AndroidNotification
                {
                    Title = data.Title,
                    Text = data.Description,
                    FireTime = ServerTiming.FromUnixTime(data.Timestamp)
                }, Channel));
            }
        }
    }
}
