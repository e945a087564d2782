// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): an analytics service that writes each event to the log
// instead of sending it.
using System.Collections.Generic;
using System.Linq;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        private static string _customDimension01;

        /// <summary>
        /// Tags every later event with this value.
        /// </summary>
        public static void SetCustomDimension01(string dimension)
        {
            _customDimension01 = dimension;
        }

        public static void NewDesignEvent(string eventName)
        {
            Send("design", eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Send("design", eventName + " = " + eventValue);
        }

        public static void NewDesignEvent(string eventName, IDictionary<string, object> customFields)
        {
            Send("design", eventName + " {" + string.Join(", ", customFields.Select(x => x.Key + "=" + x.Value)) + "}");
        }

        /// <summary>
        /// The receipt and signature are dropped here, whereas the GameAnalytics SDK sends them
        /// with the business event so the purchase can be validated.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType,
            string receipt, string signature)
        {
            Send("business", itemType + ":" + itemId + " " + amount + " " + currency + " (cart " + cartType + ")");
        }

        private static void Send(string category, string text)
        {
            UnityEngine.Debug.Log("[GameAnalytics] " + category + ": " + text + (_customDimension01 == null ? "" : " [" + _customDimension01 + "]"));
        }
    }
}
