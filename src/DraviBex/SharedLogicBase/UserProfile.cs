using System.Collections.Generic;

namespace DraviBex.SharedLogicBase
{
    /// <summary>
    /// One player's whole state: the fields of each shared-logic module, saved on the device and kept by the backend.
    /// </summary>
    public class UserProfile
    {
        // WarplanesPremiumShop
        public string DeveloperPayload;
        public List<string> PurchaseTransactions = new List<string>();

        // RewardModule
        public int SoftReward;
        public int EventReward;

        // SubscribePremiumModule
        public long PremiumEndTime;

        // WarplanesDailyRewardsModule
        public DraviBex.SharedLogic.Reward.DailyRewardsState DailyRewards = new DraviBex.SharedLogic.Reward.DailyRewardsState();

        // WarplanesCompositeDailyRewardsModule
        public Dictionary<string, DraviBex.SharedLogic.Reward.DailyRewardsState> CompositeDailyRewards = new Dictionary<string, DraviBex.SharedLogic.Reward.DailyRewardsState>();

        // HQRaidModule
        public int RaidLevel;
        public float? RaidStabHp;
        public bool RaidHasVerifiedShortState;
        public bool RaidTutorialFinished;
        public bool RaidRewardWaiting;

        // HQRaidTicketModule: the tickets spent and not back yet, and when the first of them began to come back
        public int RaidTicketsSpent;
        public long RaidTicketTime;

        // AchievementModule
        public List<string> Achievements = new List<string>();

        // PlayerPrefsModule
        public Dictionary<string, int> PlayerPrefsInts = new Dictionary<string, int>();
        public Dictionary<string, float> PlayerPrefsFloats = new Dictionary<string, float>();
        public Dictionary<string, string> PlayerPrefsStrings = new Dictionary<string, string>();

        // PlayerIdentityModule
        public string PlayerName = "Player";
        public bool PlayerNameChosen;

        // MoneyModule
        public Dictionary<CurrencyType, int> Currencies = new Dictionary<CurrencyType, int>();

        // PropertyModule
        public List<string> Properties = new List<string>();

        // UpgradesModule: each upgraded item's level, and the upgrade running (none while UpgradeItemId is null)
        public Dictionary<string, int> ItemLevels = new Dictionary<string, int>();
        public string UpgradeItemId;
        public int UpgradeLevel;
        public long UpgradeEndTime;
    }
}
