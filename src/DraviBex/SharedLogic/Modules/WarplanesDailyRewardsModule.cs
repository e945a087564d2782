using DraviBex.SharedLogic.Reward;
using DraviBex.SharedLogicBase;
using ModernWarplanes.Definitions;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The plain set of daily rewards: a reward a day, claimed once. The commands of
    /// SharedLogicCommand.DailyRewardModule run here.
    /// </summary>
    public class WarplanesDailyRewardsModule : SharedLogicModule
    {
        public void ResetRewards()
        {
            Profile.DailyRewards = new DailyRewardsState();
        }

        public ChestsRewardDef ClaimRewards(bool withBonus)
        {
            // The rewards of each day come with the daily rewards' rules; until then none is given.
            return null;
        }

        /// <summary>
        /// The day that can be claimed now; the calendar that moves it on comes with the daily rewards' rules.
        /// </summary>
        public int Refresh()
        {
            return 0;
        }
    }
}
