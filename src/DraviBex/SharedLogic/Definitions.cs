using System.Collections.Generic;
using ModernWarplanes.Definitions;
using SharedLogicBase.Sources;

namespace DraviBex.SharedLogic
{
    /// <summary>
    /// The game's data that the shared rules read: the same on the client and on the backend.
    /// </summary>
    public class Definitions : IGameDefinitions
    {
        public List<CurrencyTradeDef> CurrencyTradeDefs;
        public Dictionary<string, WarplanesPremiumShopItemDef> WarplanesPremiumShopItemDefDict;

        /// <summary>
        /// The item table: every plane, weapon, camouflage and trap with its price.
        /// </summary>
        public List<ItemDef> itemsData;

        /// <summary>
        /// Each plane's stats at each level, and each camouflage's bonus at each level.
        /// </summary>
        public List<PlaneInfo> planesData;
        public List<CamouflageInfo> camouflageData;

        /// <summary>
        /// Each gun's and missile's damage at each level, and the lowest and highest stats the sliders show.
        /// </summary>
        public List<WeaponInfo> cannonsData;
        public List<WeaponInfo> misslesData;
        public List<LimitsInfo> limits;

        /// <summary>
        /// The experience each player level asks for, level 1 first.
        /// </summary>
        public List<int> ranksData;

        /// <summary>
        /// Each heat trap's stats at each level.
        /// </summary>
        public List<TrapInfo> trapsData;

        /// <summary>
        /// The game's tuning values by id.
        /// </summary>
        public List<Settings> Settingss;

        /// <summary>
        /// Each item's upgrade to each level above 1.
        /// </summary>
        public List<UpgradeDef> upgradesData;

        /// <summary>
        /// Each set of daily rewards by its type: the reward of each day, day 1 first.
        /// </summary>
        public Dictionary<string, List<ChestsRewardDef>> dailyRewardsData;

        /// <summary>
        /// The rewards that battles give by id (kills, landing).
        /// </summary>
        public List<DraviBex.SharedLogic.Modules.RewardItemInfo> RewardItemInfos;

        /// <summary>
        /// Each achievement's rewards, one a currency.
        /// </summary>
        public List<AchievementRewardDef> AchievementRewardDefs;

        /// <summary>
        /// Each chest's rarity and rewards.
        /// </summary>
        public List<ChestDef> chestsData;

        /// <summary>
        /// The chest that the HQ raid gives for each wave destroyed, the first wave first; the last one for every wave past them.
        /// </summary>
        public List<string> raidRewardsData;
    }
}
