/*
 * Shared command that has RewardModule give the ad double reward. It takes no arguments and
 * returns null.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class RewardModule_GiveAdDoubleReward : ISharedCommand
    {
        public object Execute(ISharedLogic logic)
        {
            logic.GetModule<RewardModule>().GiveAdDoubleReward();
            return null;
        }
    }
}
