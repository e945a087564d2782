/*
 * Keeps a single persistent dispatcher that schedules local push notifications through a
 * PushNotificationsTracker found in the scene. CreateNotification looks up a notification
 * definition by id and cancels any pending ones with that id. It then fills the description's
 * format slot, applies an optional delay, and pushes any time before 10:00 to 10:00 that day
 * before handing the data to the tracker. Start initializes the tracker and schedules two
 * notifications when the game launches.
 */
namespace PushNotifications
{
	using UnityEngine;
    using DraviBex.Utils;
    using System;

    public class PushNotificationsDispatcher : MonoBehaviour
    {
        static private PushNotificationsDispatcher _instance;
        static public PushNotificationsDispatcher instance { get { return _instance; } }
        PushNotificationsTracker _notificationsTracker;
        const bool _activeLog = true;

        private PushNotificationsTracker notificationsTracker
        {
            get
            {
                // The tracker is cached once found; while none exists, every access searches the
                // scene again.
                if (_notificationsTracker == null)
                {
                    _notificationsTracker = GameObject.FindObjectOfType<PushNotificationsTracker>();
                }

                return _notificationsTracker;
            }
        }

        public void CreateNotification(string id, string replacedMsg = "", long delay = 0)
        {
            if (notificationsTracker == null)
            {
                Log("[PushNotificationsDispatcher] notificationsTracker is null");
                return;
            }

            PushNotificationData data = PushNotificationsDef.instance.GetNotification(id);

            if (data == null)
            {
                Log("[PushNotificationsDispatcher] Cant find push with id: " + id);
                return;
            }

            // Clearing earlier notifications with this id first means repeated calls leave only
            // one pending.
            RemoveNotification(id);

            if (!string.IsNullOrEmpty(replacedMsg))
            {
                // replacedMsg fills the description's format placeholders; for example, a
                // description "Win {0} coins" with "1500" becomes "Win 1500 coins".
                data.Description = string.Format(data.Description, replacedMsg);
            }

            if (delay > 0)
            {
                // The delay is in seconds from local now; zero or a negative delay keeps the
                // definition's own timestamp.
                data.Timestamp = DraviBex.Utils.DateTimeUtils.TotalSeconds(DateTime.Now.AddSeconds(delay));
            }

            int startHour = 10;
            // The timestamp counts seconds from the base date given here. A time of 07:30 becomes
            // 10:00 the same day, while 14:15 is left unchanged.
            var t = new DateTime(1970, 1, 1).AddSeconds(data.Timestamp);
            if (t.Hour < startHour)
            {
                t = new DateTime(t.Year, t.Month, t.Day, startHour, 0, 0);
            }
            data.Timestamp = DateTimeUtils.TotalSeconds(t);

            notificationsTracker.ScheduleNotification(data);

            Log("[PushNotificationsDispatcher] create notification: " + id + " receive time: " + t + " description: " + data.Description);            
        }


        public void RemoveNotification(string id)
        {
            if (notificationsTracker == null)
            {
                Log("[PushNotificationsDispatcher] notificationsTracker is null");
                return;
            }

            notificationsTracker.RemoveAllWithDefId(id);
        }
          

        void Awake()
        {
            // A later instance disables and destroys itself, so only the first one survives scene
            // loads.
            if (null != _instance)
            {
                this.enabled = false;
                GameObject.Destroy(gameObject);
                return;
            }

            _instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }

        // Use this for initialization
        void Start()
        {
            if (notificationsTracker != null)
            {
                notificationsTracker.Init();
            }

            // The random value, from 1000 to 2499, fills the first notification's description
            // placeholder.
            CreateNotification("push_24_hours", UnityEngine.Random.Range(1000,2500).ToString());
            CreateNotification("push_n_days");
        }    

        void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
