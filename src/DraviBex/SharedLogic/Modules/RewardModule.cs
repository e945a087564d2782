using System;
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

        /// <summary>
        /// Gives the reward of that id (Definitions.RewardItemInfos) into the profile: each currency scaled by the
        /// reward's multiplier and rounded, coins doubled for premium. Its coins and event currency count towards
        /// the ad's doubling. An unknown id gives nothing and null.
        /// </summary>
        public RewardItemInfo GiveRewardByID(string rewardID)
        {
            var reward = Definitions.RewardItemInfos.Find(x => x.Id == rewardID);
            if (reward == null)
            {
                return null;
            }
            foreach (var cost in reward.Rewards)
            {
                var amount = (int)Math.Round(cost.Cost * reward.Multiplier);
                if (cost.Type == CurrencyType.Soft)
                {
                    amount *= Logic.GetModule<SubscribePremiumModule>().GetCoinRewardMultiplier(Logic.Now);
                    Profile.SoftReward += amount;
                }
                else if (cost.Type == CurrencyType.Event)
                {
                    Profile.EventReward += amount;
                }
                Logic.GetModule<MoneyModule>().Give(cost.Type, amount);
            }
            return reward;
        }

        public void GiveDailyReward(CurrencyCostSharedLogic reward)
        {
            Logic.GetModule<MoneyModule>().Give(reward.Type, reward.Cost);
        }

        /// <summary>
        /// Pays the last battle's coins and event currency once more, once: the amounts are cleared after.
        /// </summary>
        public void GiveAdDoubleReward()
        {
            Logic.GetModule<MoneyModule>().Give(CurrencyType.Soft, Profile.SoftReward);
            Logic.GetModule<MoneyModule>().Give(CurrencyType.Event, Profile.EventReward);
            ResetAdReward();
        }

        public void ResetAdReward()
        {
            Profile.SoftReward = 0;
            Profile.EventReward = 0;
        }
    }
}
