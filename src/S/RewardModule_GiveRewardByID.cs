/*
 * Shared command that gives the reward rewardID through RewardModule and returns that call's
 * result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class RewardModule_GiveRewardByID : ISharedCommand
    {
        public string rewardID;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<RewardModule>().GiveRewardByID(rewardID);
        }
    }
}
