using System;
using System.Collections.Generic;
using System.Linq;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogic.Modules;
using Unity.Notifications.Android;
using UnityDI;
using UnityEngine;

namespace PushNotifications
{
    /// <summary>
    /// Keeps the notifications that the dispatcher schedules, and hands them to the device while the player is away:
    /// when the app is paused or quits, with the reminders of the player's state (the next daily reward, the running
    /// upgrade's end); on return they are taken back. inAds is set while an ad is shown, so that leaving the app for
    /// the ad is not taken for leaving the game.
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
            AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(Channel, "Reminders", "Rewards and upgrades", Importance.Default));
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
            var dispatcher = PushNotificationsDispatcher.instance;
            var now = ContainerHolder.Container.Resolve<ITimeProvider>().Now;
            // The soonest daily reward still to come, of the sets claimed before.
            var rewards = ContainerHolder.Container.Resolve<WarplanesCompositeDailyRewardsModule>().Modules.Values
                .Where(x => x.LastClaimedDay > 0)
                .Select(x => new DateTime(x.LastClaimedTime, DateTimeKind.Utc).AddDays(1) - now)
                .Where(x => x.TotalSeconds >= 1).ToList();
            Remind(dispatcher, "daily_reward", "", rewards.Count > 0 ? rewards.Min() : TimeSpan.Zero);
            var upgrades = ContainerHolder.Container.Resolve<UpgradesModule>();
            Remind(dispatcher, "upgrade_done", upgrades.CurrentUpgradeId, upgrades.CurrentUpgradeId == null ? TimeSpan.Zero : upgrades.CurrentUpgradeEndTime - now);
            foreach (var data in _notifications)
            {
                _sent.Add(AndroidNotificationCenter.SendNotification(new AndroidNotification
                {
                    Title = data.Title,
                    Text = data.Description,
                    FireTime = new DateTime(1970, 1, 1).AddSeconds(data.Timestamp)
                }, Channel));
            }
        }

        /// <summary>
        /// A reminder of something still to come; one already due is dropped.
        /// </summary>
        private static void Remind(PushNotificationsDispatcher dispatcher, string id, string text, TimeSpan left)
        {
            if (left.TotalSeconds >= 1)
            {
                dispatcher.CreateNotification(id, text, (long)left.TotalSeconds);
            }
            else
            {
                dispatcher.RemoveNotification(id);
            }
        }
    }
}
