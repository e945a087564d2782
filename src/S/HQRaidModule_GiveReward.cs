/*
 * Shared command that has HQRaidModule give its reward and returns what GiveReward yields.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class HQRaidModule_GiveReward : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<HQRaidModule>().GiveReward();
        }
    }
}
