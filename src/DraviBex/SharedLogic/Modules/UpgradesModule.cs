using System;
using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// Timed upgrades of the player's items, one at a time: buying one (it costs its price and runs for its time),
    /// finishing it at once (Force, for its hard-currency price, or for a watched ad), and clearing it when done, which
    /// raises the item's level.
    /// </summary>
    public class UpgradesModule : SharedLogicModule
    {
        /// <summary>
        /// The item of the running upgrade; null when none runs.
        /// </summary>
        public string CurrentUpgradeId
        {
            get { return Profile.UpgradeItemId; }
        }

        /// <summary>
        /// When the running upgrade is done (UTC).
        /// </summary>
        public DateTime CurrentUpgradeEndTime
        {
            get { return new DateTime(Profile.UpgradeEndTime, DateTimeKind.Utc); }
        }

        /// <summary>
        /// The item's level: 1 until an upgrade raises it.
        /// </summary>
        public int GetLevel(string itemId)
        {
            int level;
            return Profile.ItemLevels.TryGetValue(itemId, out level) ? level : 1;
        }

        /// <summary>
        /// The upgrade of the item to that level; null when there is none.
        /// </summary>
        public UpgradeDef GetUpgrade(string itemId, int level)
        {
            return Definitions.upgradesData.Find(x => x.Id == itemId && x.Level == level);
        }

        /// <summary>
        /// Starts the upgrade of an owned item to its next level, if none runs and the player can pay its price.
        /// </summary>
        public bool BuyUpgrade(string itemId, int level)
        {
            var upgrade = GetUpgrade(itemId, level);
            if (upgrade == null || Profile.UpgradeItemId != null || level != GetLevel(itemId) + 1
                || !Logic.GetModule<PropertyModule>().HaveProperty(itemId)
                || !Logic.GetModule<MoneyModule>().Pay(upgrade.Currency, upgrade.Price))
            {
                return false;
            }
            Profile.UpgradeItemId = itemId;
            Profile.UpgradeLevel = level;
            Profile.UpgradeEndTime = Logic.Now.AddSeconds(upgrade.Time).Ticks;
            return true;
        }

        /// <summary>
        /// Buys the upgrade and finishes it at once, if the player can pay both prices; otherwise nothing is taken.
        /// </summary>
        public bool BuyAndForceUpgrade(string itemId, int level)
        {
            var upgrade = GetUpgrade(itemId, level);
            if (upgrade == null || Logic.GetModule<MoneyModule>().GetBalance(CurrencyType.Hard)
                < upgrade.ForcePrice + (upgrade.Currency == CurrencyType.Hard ? upgrade.Price : 0))
            {
                return false;
            }
            return BuyUpgrade(itemId, level) && Force();
        }

        /// <summary>
        /// Finishes the running upgrade at once for its hard-currency price.
        /// </summary>
        public bool Force()
        {
            if (Profile.UpgradeItemId == null
                || !Logic.GetModule<MoneyModule>().Pay(CurrencyType.Hard, GetUpgrade(Profile.UpgradeItemId, Profile.UpgradeLevel).ForcePrice))
            {
                return false;
            }
            Finish();
            return true;
        }

        /// <summary>
        /// A watched ad finishes the running upgrade at once.
        /// </summary>
        public void ForceByAds()
        {
            if (Profile.UpgradeItemId != null)
            {
                Finish();
            }
        }

        /// <summary>
        /// Clears the running upgrade once its time is up, raising the item to its level.
        /// </summary>
        public void CleanCurrentUpgrade()
        {
            if (Profile.UpgradeItemId != null && Logic.Now.Ticks >= Profile.UpgradeEndTime)
            {
                Finish();
            }
        }

        private void Finish()
        {
            Profile.ItemLevels[Profile.UpgradeItemId] = Profile.UpgradeLevel;
            Profile.UpgradeItemId = null;
            Profile.UpgradeLevel = 0;
            Profile.UpgradeEndTime = 0;
        }
    }
}
