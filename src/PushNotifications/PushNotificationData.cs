using System;

namespace PushNotifications
{
    /// <summary>
    /// A notification as PushNotificationsDef defines it (Delay: seconds from now, when the caller gives none) and as
    /// it is scheduled (Timestamp: when it shows, seconds since 1970-01-01 on the device's clock).
    /// </summary>
    [Serializable]
    public class PushNotificationData
    {
        public string Id;
        public string Title;
        public string Description;
        public long Delay;
        public long Timestamp;
    }
}
