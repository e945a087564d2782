using System;
using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The premium subscription, which runs until an end time kept in the profile (PremiumEndTime, in ticks).
    /// </summary>
    public class SubscribePremiumModule : SharedLogicModule
    {
        /// <summary>
        /// Raised with the subscription's length when premium is activated.
        /// </summary>
        public readonly SharedLogicEvent<Action<TimeSpan>> OnPremiumActivated = new SharedLogicEvent<Action<TimeSpan>>();

        public bool GetIsActive(DateTime now)
        {
            return now.Ticks < Profile.PremiumEndTime;
        }

        /// <summary>
        /// Premium doubles a battle's coin reward.
        /// </summary>
        public int GetCoinRewardMultiplier(DateTime now)
        {
            return GetIsActive(now) ? 2 : 1;
        }

        /// <summary>
        /// The premium daily bonus is active while premium is.
        /// </summary>
        public bool GetIsPremiumDailyBonusActive(DateTime now)
        {
            return GetIsActive(now);
        }
    }
}
