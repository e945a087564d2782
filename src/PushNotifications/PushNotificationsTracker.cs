namespace PushNotifications
{
    /// <summary>
    /// The app state that the push notifications heed: inAds is set while an ad is shown, so that leaving the app for
    /// the ad is not taken for leaving the game.
    /// </summary>
    public static class PushNotificationsTracker
    {
        public static bool inAds;
    }
}
