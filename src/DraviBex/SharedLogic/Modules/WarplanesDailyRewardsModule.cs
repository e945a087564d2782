using System;
using System.Collections.Generic;
using DraviBex.SharedLogic.Reward;
using DraviBex.SharedLogicBase;
using ModernWarplanes.Definitions;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The plain set of daily rewards: a reward a day, claimed once. The commands of
    /// SharedLogicCommand.DailyRewardModule run here. Its rules serve every set: day 1 first, the next day a day after
    /// the last claim; a missed day, or the last day claimed, starts the set again at day 1.
    /// </summary>
    public class WarplanesDailyRewardsModule : SharedLogicModule
    {
        private const string RewardsType = "DailyRewards";

        public void ResetRewards()
        {
            Profile.DailyRewards = new DailyRewardsState();
        }

        public ChestsRewardDef ClaimRewards(bool withBonus)
        {
            return ClaimSet(Profile.DailyRewards, Definitions.dailyRewardsData[RewardsType], withBonus, Logic);
        }

        /// <summary>
        /// The day that can be claimed now (1 is the first), or 0 while today's is claimed.
        /// </summary>
        public int Refresh()
        {
            return RefreshSet(Profile.DailyRewards, Definitions.dailyRewardsData[RewardsType].Count, Logic.Now);
        }

        internal static int RefreshSet(DailyRewardsState state, int days, DateTime now)
        {
            if (state.LastClaimedDay == 0)
            {
                return 1;
            }
            var since = now - new DateTime(state.LastClaimedTime, DateTimeKind.Utc);
            if (since < TimeSpan.FromDays(1))
            {
                return 0;
            }
            if (since >= TimeSpan.FromDays(2) || state.LastClaimedDay >= days)
            {
                state.LastClaimedDay = 0;
                return 1;
            }
            return state.LastClaimedDay + 1;
        }

        /// <summary>
        /// Gives the day's reward (doubled with the bonus) if a day can be claimed now; else gives nothing and null.
        /// </summary>
        internal static ChestsRewardDef ClaimSet(DailyRewardsState state, List<ChestsRewardDef> days, bool withBonus, ISharedLogic logic)
        {
            var day = RefreshSet(state, days.Count, logic.Now);
            if (day == 0)
            {
                return null;
            }
            state.LastClaimedDay = day;
            state.LastClaimedTime = logic.Now.Ticks;
            var reward = new ChestsRewardDef { Type = days[day - 1].Type, Amount = days[day - 1].Amount * (withBonus ? 2 : 1) };
            logic.GetModule<MoneyModule>().Give(reward.Type, reward.Amount);
            return reward;
        }
    }
}
