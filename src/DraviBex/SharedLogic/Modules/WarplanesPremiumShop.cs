using System;
using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The premium shop: its items' definitions, in-app purchases claimed with their receipts, and items given for
    /// watching an ad. The commands of SharedLogicCommand.PremiumShopModule run here too.
    /// </summary>
    public class WarplanesPremiumShop : SharedLogicModule
    {
        /// <summary>
        /// Raised once a purchase is claimed, with the product id and whether it is the player's first in-app purchase.
        /// </summary>
        public readonly SharedLogicEvent<Action<string, bool>> OnClaimItem = new SharedLogicEvent<Action<string, bool>>();

        /// <summary>
        /// The definition of the shop item with this name; null when there is none.
        /// </summary>
        public WarplanesPremiumShopItemDef GetItemDef(string name)
        {
            WarplanesPremiumShopItemDef def;
            Definitions.WarplanesPremiumShopItemDefDict.TryGetValue(name, out def);
            return def;
        }

        /// <summary>
        /// Kept for the receipt of the next purchase to be checked against.
        /// </summary>
        public void SetDeveloperPayload(string developerPayload)
        {
            Profile.DeveloperPayload = developerPayload;
        }

        public void ClaimItem(string skuId, UnityPurchaseReceipt receipt)
        {
            // Checking the receipt, giving the item and raising OnClaimItem come with the premium shop's rules.
        }

        public bool GiveRewardForWatchingAds(string itemName)
        {
            // Nothing is given for an ad until the premium shop's rules come.
            return false;
        }
    }
}
