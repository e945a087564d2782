/*
 * Shared command that refreshes WarplanesDailyRewardsModule and returns what its Refresh call
 * gives back.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class DailyRewardModule_Refresh : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<WarplanesDailyRewardsModule>().Refresh();
        }
    }
}
