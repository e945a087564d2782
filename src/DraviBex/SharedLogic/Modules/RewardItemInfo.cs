using System.Collections.Generic;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// One reward given by its id (a row of Definitions.RewardItemInfos), as the client turns it into a RewardItem.
    /// </summary>
    public class RewardItemInfo
    {
        public string Id;

        /// <summary>
        /// The term of the reward's name, and the path of its icon under Resources.
        /// </summary>
        public string Name;
        public string Icon;

        /// <summary>
        /// The currencies (experience too) that the reward gives, each scaled by Multiplier and rounded.
        /// </summary>
        public List<CurrencyCost> Rewards = new List<CurrencyCost>();
        public float Multiplier = 1f;
        public int Level;

        /// <summary>
        /// A reward of online battles (kills of other players); the others are the offline battles'.
        /// </summary>
        public bool isForOnline;
    }
}
