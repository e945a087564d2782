/*
 * Shared command that calls UpgradesModule.ForceByAds. Unlike the Force command, it always returns
 * null.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class UpgradesModule_ForceByAds : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<UpgradesModule>().ForceByAds();
            return null;
        }
    }
}
