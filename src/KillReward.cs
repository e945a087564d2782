/*
 * Holds a kill's reward list and name, and hands itself to the global player's vehicle once, when
 * the owner dies.
 */
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class KillReward : MonoBehaviour 
{
    [Header("Vehicle level")]
    public ObscuredInt _level = 1;

    [Header("Reward name")]
    public string _rewardName = "Kill";

    [Header("Input reward here types of reward")]
    [SerializeField]List<CurrencyType> _rewards = new List<CurrencyType>();

    bool _rewardGeted = false;
    // Use this for initialization
    void Start()  
    {
        CreatePrefixByGameModeInKillReward();
    }

    /// <summary>
    /// At Start the name gets the game mode's text and an underscore as a prefix, so "Kill" becomes
    /// "&lt;mode&gt;_Kill".
    /// </summary>
    void CreatePrefixByGameModeInKillReward()
    {
        GameMode gameMode = GameMode.instance;
        if (gameMode == null)
        {
            Debug.LogError("Unable to find gameMode, so AI will get standrat kill_reward name from PREFAB!");
            return;
        }
        StringBuilder builder = new StringBuilder();
        builder.Append(gameMode.DefaulMode.ToString());
        builder.Append("_");
        builder.Append(_rewardName);
        _rewardName = builder.ToString();
    }

	//AddReward
    public void AddReward(string weaponName, GameObject sender, string distance)
    {
        if (_rewardGeted)
        {
            return;
        }

        // The flag is set before the player check, so a call made while there is no global player
        // still uses up the one reward.
        _rewardGeted = true;

        if (GameMode.instance != null && GameMode.instance.GlobalPlayer != null)
        {
            GameMode.instance.GlobalPlayer.Vehicle.OfflineKill(this, weaponName, sender, distance);
        }
    }

    public List<CurrencyType> GetRewardCosts()
    {
        return _rewards;
    }
}
