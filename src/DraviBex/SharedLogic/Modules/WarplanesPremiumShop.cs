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
        /// Kept in the profile with the next purchase; nothing compares it with the receipt's payload.
        /// </summary>
        public void SetDeveloperPayload(string developerPayload)
        {
            Profile.DeveloperPayload = developerPayload;
        }

        /// <summary>
        /// Gives a bought item once per store transaction: a receipt without its store or transaction, or one already
        /// claimed, gives nothing. An item gives its Amount of its currency, three times over on the player's
        /// first purchase (a subscription's Amount is days of premium instead), its event currency, and a package's
        /// Currencies and Items.
        /// </summary>
        public void ClaimItem(string skuId, UnityPurchaseReceipt receipt)
        {
            var def = GetItemDef(skuId);
            if (def == null || receipt == null || string.IsNullOrEmpty(receipt.Store) || string.IsNullOrEmpty(receipt.TransactionID)
                || Profile.PurchaseTransactions.Contains(receipt.TransactionID))
            {
                return;
            }
            bool firstInapp = Profile.PurchaseTransactions.Count == 0;
            Profile.PurchaseTransactions.Add(receipt.TransactionID);

            var money = Logic.GetModule<MoneyModule>();
            if (def.Type == "PremiumSubscription")
            {
                Profile.PremiumEndTime = Math.Max(Profile.PremiumEndTime, Logic.Now.Ticks) + TimeSpan.FromDays(def.Amount).Ticks;
                Logic.GetModule<SubscribePremiumModule>().OnPremiumActivated.Handlers?.Invoke(TimeSpan.FromDays(def.Amount));
            }
            else if (def.Amount > 0)
            {
                money.Give(def.Currency, firstInapp ? def.Amount * 3 : def.Amount);
            }
            if (def.EventCurrency > 0)
            {
                money.Give(CurrencyType.Event, def.EventCurrency);
            }
            def.Currencies.ForEach(x => money.Give(x.Type, x.Cost));
            Profile.Properties.AddRange(def.Items.FindAll(x => !Profile.Properties.Contains(x)));

            OnClaimItem.Handlers?.Invoke(skuId, firstInapp);
        }

        /// <summary>
        /// Gives the item's Amount of its currency for an ad watched; an item not available by ads gives nothing.
        /// </summary>
        public bool GiveRewardForWatchingAds(string itemName)
        {
            var def = GetItemDef(itemName);
            if (def == null || !def.AvailableByAds)
            {
                return false;
            }
            Logic.GetModule<MoneyModule>().Give(def.Currency, def.Amount);
            return true;
        }
    }
}
