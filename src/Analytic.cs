/*
 * Reports game events to GameAnalytics as design events. Each public method pairs a fixed event
 * name with alternating field names and string values and passes them to Send. Send folds the
 * pairs into a dictionary and hands it to GameAnalytics.NewDesignEvent. No state is kept between
 * calls, so the methods can be called in any order.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;

/// <summary>
/// The game's analytics events: each is sent to GameAnalytics as a design event with its values as named fields.
/// </summary>
public static class Analytic
{
    public static void MatchAbandoned(string duration, string abandonType, string kills, string deaths, string gameMode,
        string playersCount, string plane, string primaryWeapon, string secondaryWeapon)
    {
        // Several field names differ from the parameter names: playersCount is sent as "players",
        // and the weapon fields take the names "primary_weapon" and "secondary_weapon".
        Send("MatchAbandoned", "duration", duration, "abandon_type", abandonType, "kills", kills, "deaths", deaths,
            "game_mode", gameMode, "players", playersCount, "plane", plane, "primary_weapon", primaryWeapon,
            "secondary_weapon", secondaryWeapon);
    }

    public static void ScreenVisited(string screen, string duration, string sessionNumber)
    {
        Send("ScreenVisited", "screen", screen, "duration", duration, "session", sessionNumber);
    }

    public static void TimeToLoadMenu(string time)
    {
        Send("TimeToLoadMenu", "time", time);
    }

    public static void TimeToLoadTutorial(string time)
    {
        Send("TimeToLoadTutorial", "time", time);
    }

    public static void InAppPurchase(string itemId, string group, string screen, string sessionNumber)
    {
        Send("InAppPurchase", "item", itemId, "group", group, "screen", screen, "session", sessionNumber);
    }

    public static void FirstInAppPurchase(string itemId, string cost, string group, string screen, string sessionNumber,
        string soft, string hard)
    {
        Send("FirstInAppPurchase", "item", itemId, "cost", cost, "group", group, "screen", screen, "session", sessionNumber,
            "soft", soft, "hard", hard);
    }

    public static void SessionStatus(string duration, string screen, string soft, string hard, string battlesPerSession,
        string battlesTotal, string sessionNumber)
    {
        // battlesPerSession goes out as "session_battles" and battlesTotal as "total_battles".
        // Keep these names stable so earlier and later events line up in reports.
        Send("SessionStatus", "duration", duration, "screen", screen, "soft", soft, "hard", hard,
            "session_battles", battlesPerSession, "total_battles", battlesTotal, "session", sessionNumber);
    }

    public static void PremiumShopClick(string source, string sessionNumber)
    {
        Send("PremiumShopClick", "source", source, "session", sessionNumber);
    }

    public static void BattleStart(string rankId, string gameMode, string sessionNumber, string bestPlane, string bestKD,
        string level)
    {
        Send("BattleStart", "rank", rankId, "game_mode", gameMode, "session", sessionNumber, "best_plane", bestPlane,
            "best_kd", bestKD, "level", level);
    }

    public static void Disconnect(string screen)
    {
        Send("Disconnect", "screen", screen);
    }

    /// <summary>
    /// Sent as BattleTutorialStarted with no fields, so Send gets an empty array and passes an
    /// empty dictionary.
    /// </summary>
    public static void BattleTutorialStated()
    {
        Send("BattleTutorialStarted");
    }

    /// <summary>
    /// namesAndValues: each field's name followed by its value.
    /// </summary>
    private static void Send(string eventName, params string[] namesAndValues)
    {
        var fields = new Dictionary<string, object>();
        // The loop steps by two, reading a name at i and its value at i + 1. For example, ("time",
        // "3") becomes {time: "3"}. An odd count makes the last index run past the end and throw
        // IndexOutOfRangeException. A repeated name keeps only its last value, because the indexer
        // overwrites.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            fields[namesAndValues[i]] = namesAndValues[i + 1];
        }
        GameAnalytics.NewDesignEvent(eventName, fields);
    }
}
