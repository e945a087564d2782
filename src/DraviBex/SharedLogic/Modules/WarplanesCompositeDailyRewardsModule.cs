using System.Collections.Generic;
using DraviBex.SharedLogic.Reward;
using DraviBex.SharedLogicBase;
using ModernWarplanes.Definitions;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Several sets of daily rewards side by side, each named by its type (a DailyRewards' DailyRewardType).
    /// </summary>
    public class WarplanesCompositeDailyRewardsModule : SharedLogicModule
    {
        /// <summary>
        /// Each set by its type; a set is added by its first Refresh.
        /// </summary>
        public Dictionary<string, DailyRewardsState> Modules
        {
            get { return Profile.CompositeDailyRewards; }
        }

        public void ResetRewards(string moduleType)
        {
            Modules[moduleType] = new DailyRewardsState();
        }

        public ChestsRewardDef ClaimRewards(string moduleType, bool withBonus)
        {
            // The rewards of each day come with the daily rewards' rules; until then none is given.
            return null;
        }

        /// <summary>
        /// The day of this set that can be claimed now; the calendar that moves it on comes with the daily rewards'
        /// rules.
        /// </summary>
        public int Refresh(string moduleType)
        {
            if (!Modules.ContainsKey(moduleType))
            {
                Modules[moduleType] = new DailyRewardsState();
            }
            return 0;
        }
    }
}
