/*
 * Shared command that hands the reward value to RewardModule.GiveDailyReward. It always returns
 * null to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class RewardModule_GiveDailyReward : ISharedCommand
    {
        public CurrencyCostSharedLogic reward;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<RewardModule>().GiveDailyReward(reward);
            return null;
        }
    }
}
