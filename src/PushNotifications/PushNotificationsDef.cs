using System;
using System.Collections.Generic;
using DraviBex.Utils;
using UnityEngine;

namespace PushNotifications
{
    /// <summary>
    /// The game's notifications, loaded from Resources by the name "PushNotificationsDef".
    /// </summary>
    public class PushNotificationsDef : ScriptableObject
    {
        public List<PushNotificationData> Notifications;

        public static PushNotificationsDef instance
        {
            get { return Resources.Load<PushNotificationsDef>("PushNotificationsDef"); }
        }

        /// <summary>
        /// A copy of the notification, due its Delay from now; null when none has the id.
        /// </summary>
        public PushNotificationData GetNotification(string id)
        {
            var def = Notifications.Find(x => x.Id == id);
            if (def == null)
            {
                return null;
            }
            return new PushNotificationData
            {
                Id = def.Id,
                Title = def.Title,
                Description = def.Description,
                Delay = def.Delay,
                Timestamp = DateTimeUtils.TotalSeconds(DateTime.Now.AddSeconds(def.Delay))
            };
        }
    }
}
