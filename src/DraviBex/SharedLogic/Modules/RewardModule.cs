using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Rewards of battles and daily rewards, and the doubling of a battle's reward for watching an ad.
    /// </summary>
    public class RewardModule : SharedLogicModule
    {
        /// <summary>
        /// Soft currency of the last battle, which an ad can double until ResetAdReward.
        /// </summary>
        public int SoftReward
        {
            get { return Profile.SoftReward; }
        }

        /// <summary>
        /// Event currency of the last battle, which an ad can double until ResetAdReward.
        /// </summary>
        public int EventReward
        {
            get { return Profile.EventReward; }
        }

        public RewardItemInfo GiveRewardByID(string rewardID)
        {
            // The rewards by id come with the rewards' rules; until then none is given.
            return null;
        }

        public void GiveDailyReward(CurrencyCostSharedLogic reward)
        {
            // Paid through the money module with the daily rewards' rules.
        }

        public void GiveAdDoubleReward()
        {
            // Paying SoftReward and EventReward once more comes with the rewards' rules.
        }

        public void ResetAdReward()
        {
            Profile.SoftReward = 0;
            Profile.EventReward = 0;
        }
    }
}
