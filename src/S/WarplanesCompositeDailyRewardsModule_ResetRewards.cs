/*
 * Shared command that resets the rewards for moduleType in WarplanesCompositeDailyRewardsModule.
 * It always returns null to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class WarplanesCompositeDailyRewardsModule_ResetRewards : ISharedCommand
    {
        public string moduleType;

        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<WarplanesCompositeDailyRewardsModule>().ResetRewards(moduleType);
            return null;
        }
    }
}
