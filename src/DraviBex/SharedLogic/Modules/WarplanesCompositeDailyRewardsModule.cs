using System.Collections.Generic;
using DraviBex.SharedLogic.Reward;
using DraviBex.SharedLogicBase;
using ModernWarplanes.Definitions;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Several sets of daily rewards side by side, each named by its type (a DailyRewards' DailyRewardType), with the
    /// rules of WarplanesDailyRewardsModule and the days of Definitions.dailyRewardsData of that type.
    /// </summary>
    public class WarplanesCompositeDailyRewardsModule : SharedLogicModule
    {
        /// <summary>
        /// Each set by its type; a set is added by its first Refresh or claim.
        /// </summary>
        public Dictionary<string, DailyRewardsState> Modules
        {
            get { return Profile.CompositeDailyRewards; }
        }

        public void ResetRewards(string moduleType)
        {
            Modules[moduleType] = new DailyRewardsState();
        }

        /// <summary>
        /// Gives the day's reward of the set (doubled with the bonus) once a day; null when today's is claimed.
        /// </summary>
        public ChestsRewardDef ClaimRewards(string moduleType, bool withBonus)
        {
            return WarplanesDailyRewardsModule.ClaimSet(State(moduleType), Definitions.dailyRewardsData[moduleType], withBonus, Logic);
        }

        /// <summary>
        /// The day of this set that can be claimed now (1 is the first), or 0 while today's is claimed.
        /// </summary>
        public int Refresh(string moduleType)
        {
            return WarplanesDailyRewardsModule.RefreshSet(State(moduleType), Definitions.dailyRewardsData[moduleType].Count, Logic.Now);
        }

        private DailyRewardsState State(string moduleType)
        {
            if (!Modules.ContainsKey(moduleType))
            {
                Modules[moduleType] = new DailyRewardsState();
            }
            return Modules[moduleType];
        }
    }
}
