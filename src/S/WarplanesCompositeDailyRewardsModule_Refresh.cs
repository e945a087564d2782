/*
 * Shared command that refreshes the moduleType part of WarplanesCompositeDailyRewardsModule and
 * returns what Refresh gives back.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class WarplanesCompositeDailyRewardsModule_Refresh : ISharedCommand
    {
        public string moduleType;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<WarplanesCompositeDailyRewardsModule>().Refresh(moduleType);
        }
    }
}
