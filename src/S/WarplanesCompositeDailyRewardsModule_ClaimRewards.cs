/*
 * Shared command that claims the rewards of moduleType in WarplanesCompositeDailyRewardsModule,
 * with or without the bonus, and returns the result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class WarplanesCompositeDailyRewardsModule_ClaimRewards : ISharedCommand
    {
        public string moduleType;
        public bool withBonus;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<WarplanesCompositeDailyRewardsModule>().ClaimRewards(moduleType, withBonus);
        }
    }
}
