/*
 * Shared command that resets RewardModule's ad reward and always returns null to its caller.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class RewardModule_ResetAdReward : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<RewardModule>().ResetAdReward();
            return null;
        }
    }
}
