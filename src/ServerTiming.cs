/*
 * Converts between Unix seconds and UTC DateTime values; ToUnixTime rounds fractional seconds to
 * the nearest whole second.
 */
using System;
using UnityEngine;

public class ServerTiming : MonoBehaviour
{
    public static DateTime FromUnixTime(long unixTime)
    {
        return (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddSeconds((double)unixTime);
    }

    public static long ToUnixTime(DateTime date)
    {
        var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return Convert.ToInt64((date - epoch).TotalSeconds);
    }
}
