/*
 * Sends GameAnalytics design events for level-ups, battle starts and tutorial steps. Tutorial step
 * events go out only between OnStartTutorial and OnStopTutorial, which set and clear a shared
 * static flag. Steps outside that window are logged and dropped.
 */
using GameAnalyticsSDK;

public static class GameStatistics
{      
    static bool _isTrackTutorialSteps = false;

    public static void OnPlayerLevelUp(int levelReached)
    {
        GameAnalytics.NewDesignEvent("Player:LevelUp", levelReached);
    }

    public static void OnStartTutorial()
    {
        _isTrackTutorialSteps = true;
    }

    public static void OnTutorialStep(int stepId)
    {
        if (!_isTrackTutorialSteps)
        {
            UnityEngine.Debug.Log("Tracking tutoral disabled");
            return;
        }

        // Step 3 produces the event id "Tutorial:Step:3".
        var eventId = "Tutorial:Step:" + stepId;
        GameAnalytics.NewDesignEvent(eventId);
    }

    public static void OnStopTutorial()
    {
        _isTrackTutorialSteps = false;
    }

    public static void OnBattleStart(string planeId, int level)
    {
        string eventId =  "Gameplay:BattleStart:" + planeId;
        GameAnalytics.NewDesignEvent(eventId, level);
    }
}
