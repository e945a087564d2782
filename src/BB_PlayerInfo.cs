using System.Collections;
using System.Collections.Generic;
using ModernWarplanes.Definitions;
using UnityEngine;

/// <summary>
/// The player's rank: the level that an amount of experience gives (ranksData holds the experience each level asks
/// for) and the icon of each rank.
/// </summary>
public class BB_PlayerInfo : MonoBehaviour
{
    public static BB_PlayerInfo instance { get; private set; }

    /// <summary>
    /// Set when the player leaves a battle, so that the menu reloads the player's profile.
    /// </summary>
    public bool _needToresetProfile;

    /// <summary>
    /// The icon of rank 1 first.
    /// </summary>
    public Sprite[] _rankIcons;

    /// <summary>
    /// The first one stays: a copy in a scene loaded again (beside a kept loadout object) does not replace it.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Sent by the menu's Photon connection once connected: the player's rank goes into its player properties, where
    /// the other players' kill camera and leaders board read it.
    /// </summary>
    public void LoadNetworkProfile()
    {
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { CustomProperties.PLAYER_RANK.ToString(), Utilities.GetPlayerLevel() } });
    }

    /// <summary>
    /// Null for a rank with no icon.
    /// </summary>
    public Sprite GetRankIconSprite(int rank)
    {
        return rank >= 1 && rank <= _rankIcons.Length ? _rankIcons[rank - 1] : null;
    }

    /// <summary>
    /// The highest level whose experience the amount reaches; level 1 asks for none.
    /// </summary>
    public int RecalculateLevel(int expiriences)
    {
        List<int> ranks = DefinitionsContainer.instance.data.ranksData;
        int level = 1;

        while (level < ranks.Count && expiriences >= ranks[level])
        {
            level++;
        }

        return level;
    }

    /// <summary>
    /// The player's level from the experience held (Utilities.GetPlayerLevel).
    /// </summary>
    public int playerLevel
    {
        get { return Utilities.GetPlayerLevel(); }
    }

    /// <summary>
    /// The experience that the level asks for (1 to GetRankExpiriencesMax()).
    /// </summary>
    public int GetRankExpiriences(int level)
    {
        return DefinitionsContainer.instance.data.ranksData[level - 1];
    }

    /// <summary>
    /// The experience that the level asks for; beyond the last level, the last one's.
    /// </summary>
    public int GetRankExpirincesNeed(int level)
    {
        return GetRankExpiriences(Mathf.Min(level, GetRankExpiriencesMax()));
    }

    /// <summary>
    /// The level after this one; the highest level stays.
    /// </summary>
    public int GetNextLevel(int level)
    {
        return Mathf.Min(level + 1, GetRankExpiriencesMax());
    }

    /// <summary>
    /// Whether the experience reaches the next level's, so that it is more than this level holds.
    /// </summary>
    public bool IsMoreForThisLevel(int level, int expiriences)
    {
        return level < GetRankExpiriencesMax() && expiriences >= GetRankExpiriences(level + 1);
    }

    /// <summary>
    /// The highest level.
    /// </summary>
    public int GetRankExpiriencesMax()
    {
        return DefinitionsContainer.instance.data.ranksData.Count;
    }

    /// <summary>
    /// The term of the rank's title.
    /// </summary>
    public string GetRankDesc(int level)
    {
        return "rank_" + level;
    }
}
