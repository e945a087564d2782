/*
 * Static helpers used across the game: scene checks based on the loadout data's scene name, colour
 * and number conversions, screen-space geometry, team lists from Photon player properties, time
 * formatting and player level lookup. Each method stands alone, and BoundsToScreen is the only one
 * that reuses shared storage, a buffer of projected corners.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Utilities : MonoBehaviour
{
    static Vector3[] _projectionPoints = new Vector3[8]; // allocating once to avoid garbage memory

    public const string MainMenuPreloaderLevelName = "MainMenu";
    public const string MainMenuLevelName          = "Loduot";
    public static string TrainingLevelName = "01_Training";
    public static bool IsMainMenu()
    {
        return BB_LodoutData.instance.sceneName == Utilities.MainMenuLevelName;
    }
    
    public static bool IsBattleScene()
    {
        // Falls back to the active scene's name when no loadout data exists; the menu, the menu
        // preloader and the "Preloader" scene count as non-battle.
        string sceneName = BB_LodoutData.instance == null ? SceneManager.GetActiveScene().name : BB_LodoutData.instance.sceneName;
        return sceneName != MainMenuLevelName && sceneName != MainMenuPreloaderLevelName && sceneName != "Preloader";
    }

    public static bool IsTrainingLevel()
    {
        return BB_LodoutData.instance.sceneName == Utilities.TrainingLevelName;
    }
    
    public static string ColorToHex(Color32 color)
    {
        // Alpha is dropped: (255, 128, 0, any) gives "FF8000".
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }

    public static Color HexToColor(string hex)
    {
        // Reads the first six characters as RRGGBB and fixes alpha at 255, so "FF8000" gives (255,
        // 128, 0, 255); a string shorter than six characters throws from Substring.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    public static RoundType GetRounType()
    {
        var gameMode = UnityEngine.Object.FindObjectOfType<GameModeBase>();

        // Survival and mission components take precedence; otherwise the mode number from
        // GameMode.instance is cast to RoundType.
        if (gameMode != null && gameMode.GetType() == typeof(GameModeSurvival))
        {
            return RoundType.BB_SURVIVAL;
        }
        
        if (gameMode != null && gameMode.GetType() == typeof(GameModeMission))
        {
            return RoundType.BB_MISSION;
        }

        return (RoundType)GameMode.instance.GetCurrentMode();
    }

    public static int IntParseFast(string value)
    {
        int result = 0;
        for (int i = 0; i < value.Length; i++)
        {
            char letter = value[i];
            // Expects digits only. Subtracting 48, the character code of '0', turns each digit
            // into its value: "42" gives 4, then 10*4+2 = 42.
            result = 10 * result + (letter - 48);
        }
        return result;
    }

    public static bool IsinternetEnabled()
    {
        var verifier = UnityEngine.Object.FindObjectOfType<InternetReachabilityVerifier>();
        if (verifier != null)
        {
            return verifier.status == InternetReachabilityVerifier.Status.NetVerified;
        }

        // When the scene has no verifier, the connection is assumed to be available.
        return true;
    }

    public static Sprite GetRankIcon(int level)
    {
        var playerInfo = BB_PlayerInfo.instance;
        if (playerInfo != null)
        {
            // Levels below 1 are raised to 1 before the lookup; returns null when no player info
            // exists.
            return playerInfo.GetRankIconSprite(Mathf.Clamp(level, 1, int.MaxValue));
        }

        return null;
    }

    public static bool ContainsScreenPoint(RectTransform rectTransform, Vector3 point)
    {
        var corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        // Corner 0 is bottom-left and corner 2 is top-right in world space; only the x and y of
        // the point are compared.
        Vector3 min = corners[0];
        Vector3 max = corners[2];
        var rect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        return rect.Contains(point);
    }

    public static Rect BoundsToScreen(Camera camera, Bounds bounds)
    {
        if (camera == null)
        {
            throw new ArgumentNullException("camera");
        }

        Vector3 center = bounds.center;
        Vector3 extents = bounds.extents;

        // All eight corners of the box are projected, because after perspective any of them can be
        // the extreme one on screen.
        _projectionPoints[0] = camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y - extents.y, center.z - extents.z));
        _projectionPoints[1] = camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z - extents.z));
        _projectionPoints[2] = camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y - extents.y, center.z + extents.z));
        _projectionPoints[3] = camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y - extents.y, center.z + extents.z));
        _projectionPoints[4] = camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z - extents.z));
        _projectionPoints[5] = camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y + extents.y, center.z - extents.z));
        _projectionPoints[6] = camera.WorldToScreenPoint(new Vector3(center.x - extents.x, center.y + extents.y, center.z + extents.z));
        _projectionPoints[7] = camera.WorldToScreenPoint(new Vector3(center.x + extents.x, center.y + extents.y, center.z + extents.z));

        Vector2 min = _projectionPoints[0];
        Vector2 max = _projectionPoints[0];
        for (int i = 0; i < _projectionPoints.Length; ++i)
        {
            Vector2 projectedPoints = _projectionPoints[i];
            min = Vector2.Min(min, projectedPoints);
            max = Vector2.Max(max, projectedPoints);
        }

        // When corner 0 (the min x, y, z corner) lies at or behind the camera, an empty Rect is
        // returned.
        if (_projectionPoints[0].z <= 0)
        {
            return new Rect();
        }

        // Flips y to a top-left origin: with Screen.height 1080, min.y 100 and max.y 300, the Rect
        // starts at y 780 with height 200.
        return new Rect(min.x, Screen.height - min.y - (max.y - min.y), max.x - min.x, max.y - min.y);
    }

    static public Vector3 GetAimPoint()
    {
        // Screen centre in pixels, using integer division, so 1920x1080 gives (960, 540, 0).
        return new Vector3(Screen.width / 2, Screen.height / 2, 0);
    }

    static public Vector3 GetAngleToTarget(Transform ourTransform, Vector3 target)
    {
        // The direction is converted into local space, so the angles are relative to the object's
        // facing.
        Vector3 direction = (target - ourTransform.position).normalized;
        direction = ourTransform.InverseTransformDirection(direction);
        Quaternion rotation = Quaternion.LookRotation(direction, Vector3.up);
        Vector3 angles = rotation.eulerAngles;
        // DeltaAngle maps 0..360 to -180..180 (350 becomes -10), so left and right, up and down
        // keep their sign.
        angles.x = Mathf.DeltaAngle(0f, angles.x);
        angles.y = Mathf.DeltaAngle(0f, angles.y);

        return angles;
    }

    public static List<int> GetAllTeams()
    {
        var players         = PhotonNetwork.playerList;
        // Our team always comes first, and the loop stops at the first other team found, so the
        // list holds at most two teams.
        int ourTeam         = (int)PhotonNetwork.player.CustomProperties["team"];
        List<int> teamsList = new List<int>();
        teamsList.Add(ourTeam);
        foreach (var p in players)
        {
            if (p.CustomProperties.ContainsKey("team"))
            {
                int team = (int)p.CustomProperties["team"];
                if (team != ourTeam)
                {
                    teamsList.Add(team);
                    break;
                }
            }
        }

        return teamsList;
    }

    static public void Collec()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public static string TimeStampToTimeString(TimeSpan time)
    {
        string timeStr = string.Empty;
        // Uses the shortest form that fits: 1 h 5 min 3 s gives "1:05:03", 90 s gives "01:30", 7 s
        // gives "07", and anything under one second gives an empty string.
        if (time.TotalHours >= 1)
        {
            timeStr = string.Format("{0:###}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        }
        else if (time.Minutes > 0)
        {
            timeStr = string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        }
        else if (time.Seconds > 0)
        {
            timeStr = string.Format("{0:00}", time.Seconds);
        }
        return timeStr;
    }

    public static string TimeStampToTime(TimeSpan time)
    {
        string timeStr = string.Empty;
        if (time.TotalHours >= 1)
        {
            // Formats with the localized patterns "hm_short" and "ms_short", which receive hours
            // and minutes, or minutes and seconds.
            timeStr = string.Format(ScriptLocalization.Get("hm_short"), (int)time.TotalHours, time.Minutes);
        }
        else
        {
            timeStr = string.Format(ScriptLocalization.Get("ms_short"), time.Minutes, time.Seconds);
        }
        return timeStr;
    }

    public static int GetPlayerLevel()
    {
        var infoBeh = BB_PlayerInfo.instance;
        if (infoBeh == null)
        {
            infoBeh = FindObjectOfType<BB_PlayerInfo>();
        }

        var currencyBeh = FindObjectOfType<CurrencyBehaviour>();
        if(currencyBeh == null)
        {
            Debug.Log("Can't find currency behaviour.");
            // Returns 0 when no CurrencyBehaviour exists; otherwise the level is recalculated from
            // the BB currency value.
            return 0;
        }

        var currency = currencyBeh.GetCurency(CurrencyType.BB);
        return infoBeh.RecalculateLevel(currency.Value);
    }
}
