/*
 * Shared command that has WarplanesPremiumShop give the ad-watching reward for itemName and
 * returns the result.
 */
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicBase;

namespace S
{
    public class WarplanesPremiumShop_GiveRewardForWatchingAds : ISharedCommand
    {
        public string itemName;

        public object Execute(ISharedLogic logic)
        {
            return logic.GetModule<WarplanesPremiumShop>().GiveRewardForWatchingAds(itemName);
        }
    }
}
