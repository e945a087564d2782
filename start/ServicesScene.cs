// The services that the main menu starts and that live across scenes: analytics (its events, the session, screen,
// battle and purchase metrics) and the push notifications; and the main menu's buttons whose clicks analytics logs.
using PushNotifications;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void ServiceObjects(Transform canvas)
    {
        if (!AnalyticsBehaviour.Instance)
        {
            Add("Analytics", null, typeof(AnalyticsBehaviour), typeof(AnalyticsHelpers));
        }
        if (!PushNotificationsDispatcher.instance)
        {
            Add("PushNotifications", null, typeof(PushNotificationsDispatcher), typeof(PushNotificationsTracker));
        }
        foreach (var button in canvas.Find("MainPanel").GetComponentsInChildren<Button>(true))
        {
            if (button.transform.parent.name == "MainPanel")
            {
                button.gameObject.AddComponent<AnalyticsButton>()._buttonAnalyticsName = button.name;
            }
        }
    }
}
