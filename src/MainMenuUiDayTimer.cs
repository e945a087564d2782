/*
 * Works out how many seconds remain in a repeating one-day period. Start loads or creates the
 * saved start of the first period in ObscuredPrefs, and GetTimer counts the elapsed time against
 * that start. Start must run before GetTimer, since it injects the SharedTime dependency and sets
 * the start timestamp.
 */
using System;
using System.Globalization;
using UnityDI;
using UnityEngine;
using DraviBex.ServerClientUtils;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainMenuUiDayTimer : MonoBehaviour
{
    [Dependency]
    private SharedTime _sharedTime;

    public const string PLAYER_TIMER_DESC = "PlayerDayTimerValue";
    public const string PLAYER_TIMER_TIMESTAMP_DESC = "PlayerDayTimestampValue";

    private DateTime FirstDayBeginTimestamp;
    private int _time;

    private readonly TimeSpan SpecialOfferPeriod = TimeSpan.FromDays(1);

    void Start()
    {
        // Fills the [Dependency] field _sharedTime from the container.
        ContainerHolder.Container.BuildUp(this);

        if ( ObscuredPrefs.HasKey(PLAYER_TIMER_DESC) )
            _time = ObscuredPrefs.GetInt(PLAYER_TIMER_DESC);

        if ( ObscuredPrefs.HasKey(PLAYER_TIMER_TIMESTAMP_DESC) )
        {
            string savedTimestamp = ObscuredPrefs.GetString(PLAYER_TIMER_TIMESTAMP_DESC);
            FirstDayBeginTimestamp = DateTime.Parse(savedTimestamp, CultureInfo.InvariantCulture);
        }
        else
        {
            _time = ObscuredPrefs.GetInt(PLAYER_TIMER_DESC);
            // With no saved timestamp, the start is placed so that _time seconds remain in the
            // current period; _time = 3600 gives a start 23 hours ago. That start is then saved,
            // so later runs reuse it.
            FirstDayBeginTimestamp = _sharedTime.Now - SpecialOfferPeriod + TimeSpan.FromSeconds(_time);

            ObscuredPrefs.SetString(PLAYER_TIMER_TIMESTAMP_DESC, FirstDayBeginTimestamp.ToString(CultureInfo.InvariantCulture));
        }
    }

    public int GetTimer()
    {
        // Whole days elapsed since the first start; subtracting them leaves the time spent in the
        // current period.
        int _daysPassed = (int) (_sharedTime.Now - FirstDayBeginTimestamp).TotalDays;
        // With a start 23 hours ago, 82800 s have passed and 3600 s remain; two hours later 1 day
        // plus 3600 s have passed, daysPassed is 1, and 82800 s remain.
        return (int) (SpecialOfferPeriod - (_sharedTime.Now - FirstDayBeginTimestamp - TimeSpan.FromDays(_daysPassed))).TotalSeconds;
    }
}
