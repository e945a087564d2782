/*
 * Holds the level list set in the inspector and either picks a random enabled level that supports
 * a game mode or finds a level by its name.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;

[System.Serializable]
public class Level
{
    /// <summary>
    /// Also the localization key for LocalizedName and the exact string GetLevelByName matches.
    /// </summary>
    public string _levelName;
    public List<GameTypeMode> _gameModes;
    /// <summary>
    /// Anti-cheat ObscuredBool, true by default; GetRandomLevelByCategoy skips levels where it is
    /// false.
    /// </summary>
    public ObscuredBool _isEnabled = true;
    public Sprite _serverImage;
    public Sprite _mapSplash;

    public string LocalizedName
    {
        get { return ScriptLocalization.Get(_levelName); }
    }
}

public class LevelSystem : MonoBehaviour
{
    public List<Level> LevelList;

    public Level GetRandomLevelByCategoy(GameTypeMode mode)
    {
        if(LevelList.Count == 0)
            throw new System.NullReferenceException("No levels");
        var modesList = new List<Level>();
        foreach (var map in LevelList)
        {
            if(map == null || map._isEnabled == false)
                continue;
            // The break adds each level at most once, even if it lists the mode twice, so every
            // matching level has the same odds.
            foreach (var m in map._gameModes)
            {
                if (m == mode)
                {
                    modesList.Add(map);
                    break;
                }
            }
        }
        // Random.Range with ints leaves out the upper bound: with 3 matches it returns 0, 1 or 2.
        var randomElement = UnityEngine.Random.Range(0, modesList.Count);
        return modesList[randomElement];
    }

    public Level GetLevelByName(string name)
    {
        foreach (var level in LevelList)
        {
            // Returns the first level whose name matches exactly, or null when none does.
            if (level._levelName == name)
            {
                return level;
            }
        }
        return null;
    }
}
