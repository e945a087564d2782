using UnityEngine;

namespace LT.Battle
{
    /// <summary>
    /// A reward as the round stats screen shows it: icon, name, level and how many times it was earned.
    /// </summary>
    public interface IRewardItem
    {
        Sprite GetIcon();

        string GetName();

        /// <summary>
        /// Whether the name shows the reward's level (a reward scaled by its level).
        /// </summary>
        bool DisplayMultiplayer();

        int GetRewardLevel();

        int GetRewardCount();
    }
}
