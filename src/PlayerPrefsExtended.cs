/*
 * Routes typed save calls to one of two stores, chosen by the static _statisticSaveType:
 * ObscuredPrefs from the anti-cheat library, or PlayerPrefsProxy. Every read and write uses
 * whichever mode is set at call time. Setters return true when one of the two backends handled the
 * call and false for any other mode. For any other mode, getters return 0, an empty string or
 * false instead.
 */
using System;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class PlayerPrefsExtended
{
    public static bool SetInt(string key, int value)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                ObscuredPrefs.SetInt(key, value);
                return true;

            case StatisticTackType.PREFS:
                PlayerPrefsProxy.SetInt(key, value);
                return true;

            default:
                return false;
        }
    }

    public static bool SetLong(string key, long value)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                ObscuredPrefs.SetLong(key, value);
                return true;

            case StatisticTackType.PREFS:
                // PlayerPrefsProxy has no long setter, so the value is stored as an
                // invariant-culture string, which GetLong parses back.
                PlayerPrefsProxy.SetString(key, value.ToString(CultureInfo.InvariantCulture));
                return true;

            default:
                return false;
        }
    }

    public static bool SetString(string key, string value)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                ObscuredPrefs.SetString(key, value);
                return true;

            case StatisticTackType.PREFS:
                PlayerPrefsProxy.SetString(key, value);
                return true;

            default:
                return false;
        }
    }

    public static bool SetBool(string key, bool value)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                ObscuredPrefs.SetBool(key, value);
                return true;

            case StatisticTackType.PREFS:
                // Stored as 1 or 0; GetBool treats only 1 as true.
                PlayerPrefsProxy.SetInt(key, value ? 1 : 0);
                return true;

            default:
                return false;
        }
    }

    public static int GetInt(string key)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                return ObscuredPrefs.GetInt(key);

            case StatisticTackType.PREFS:
                return PlayerPrefsProxy.GetInt(key);

            default:
                return 0;
        }
    }

    public static long GetLong(string key)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                return ObscuredPrefs.GetLong(key);

            case StatisticTackType.PREFS:
                string result = PlayerPrefsProxy.GetString(key);
                long tmpResult;
                // A stored string that does not parse as a long yields 0.
                if (long.TryParse(result, out tmpResult))
                    return tmpResult;
                else
                    return 0;

            default:
                return 0;
        }
    }

    public static string GetString(string key)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                return ObscuredPrefs.GetString(key);

            case StatisticTackType.PREFS:
                return PlayerPrefsProxy.GetString(key);

            default:
                return String.Empty;
        }
    }

    public static bool GetBool(string key)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                return ObscuredPrefs.GetBool(key);

            case StatisticTackType.PREFS:
                return PlayerPrefsProxy.GetInt(key) == 1;

            default:
                return false;
        }
    }

    /// <summary>
    /// Returns false for a missing key and for any mode other than the two handled.
    /// </summary>
    public static bool HasKey(string key)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                if (ObscuredPrefs.HasKey(key))
                    return true;
                break;

            case StatisticTackType.PREFS:
                if (PlayerPrefsProxy.HasKey(key))
                    return true;
                break;
        }

        return false;
    }

    public static bool DeleteKey(string key)
    {
        switch (_statisticSaveType)
        {
            case StatisticTackType.OBSCURED:
                ObscuredPrefs.DeleteKey(key);
                return true;

            case StatisticTackType.PREFS:
                PlayerPrefsProxy.DeleteKey(key);
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Selects the backend for every method above; it defaults to OBSCURED.
    /// </summary>
    public static StatisticTackType _statisticSaveType = StatisticTackType.OBSCURED;
    public const string SAVE_DATA_VERSION_KEY = "SAVE_VERSION";
}
