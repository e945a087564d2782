/*
 * Shared command that claims daily rewards in WarplanesDailyRewardsModule, with or without the
 * bonus, returning the module's result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class DailyRewardModule_ClaimRewards : ISharedCommand
    {
        public bool withBonus;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<WarplanesDailyRewardsModule>().ClaimRewards(withBonus);
        }
    }
}
