/*
 * Shared command that resets WarplanesDailyRewardsModule's rewards. It returns null whatever the
 * reset does.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class DailyRewardModule_ResetRewards : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<WarplanesDailyRewardsModule>().ResetRewards();
            return null;
        }
    }
}
