/*
 * Maps each shared command's integer id to the ISharedCommand class that carries its arguments and
 * runs it, so a received id can be turned back into a command type. The table is built once, when
 * the class is first used.
 */
using System;
using System.Collections.Generic;

namespace S
{
	/// <summary>
	/// Each shared command's id with its argument type: the pairs that SharedLogicCommand packs.
	/// </summary>
	public static class SharedCommands
	{
		/// <summary>
		/// Built with a collection initializer, so every entry goes through Dictionary.Add. Two
		/// entries with the same id throw ArgumentException during static initialization, which
		/// surfaces as TypeInitializationException at the first use of SharedCommands. A new
		/// command class needs its own entry with an unused id. The ids are plain ints, negatives
		/// included, and imply no order. Looking up an absent id through the indexer throws
		/// KeyNotFoundException, while TryGetValue returns false.
		/// </summary>
		public static readonly Dictionary<int, Type> Types = new Dictionary<int, Type> {
			{ -189499733, typeof(AchievementModule_RegisterAchievement) },
			{ 19103018, typeof(ChestModule_GiveChestById) },
			{ 2097082761, typeof(ChestModule_GiveChestByRarity) },
			{ 1112322586, typeof(DailyRewardModule_ResetRewards) },
			{ 532971043, typeof(DailyRewardModule_ClaimRewards) },
			{ -1904384798, typeof(DailyRewardModule_Refresh) },
			{ 594915799, typeof(HQRaidModule_GiveReward) },
			{ 1693604834, typeof(HQRaidModule_OnStabDestroyed) },
			{ 294370832, typeof(HQRaidModule_SaveShortState) },
			{ 1153334412, typeof(HQRaidModule_SaveStabHp) },
			{ 1429500154, typeof(HQRaidModule_ResetShortState) },
			{ 1068796868, typeof(HQRaidModule_CanBuy) },
			{ 1547507430, typeof(HQRaidModule_BuyProduct) },
			{ 706731195, typeof(HQRaidModule_FinishTutorial) },
			{ -1794048165, typeof(HQRaidTicketModule_BuyTicket) },
			{ 1162571138, typeof(HQRaidTicketModule_UseTicket) },
			{ -291231004, typeof(HQRaidTicketModule_ForceTicketTimeByAds) },
			{ 983034393, typeof(HQRaidTicketModule_ResetRaid) },
			{ 235869109, typeof(MoneyModule_ResetEventCurrency) },
			{ 1753189569, typeof(MoneyModule_TradeCurrency) },
			{ -1435990490, typeof(PlayerIdentityModule_ChangeName) },
			{ 325109739, typeof(PlayerIdentityModule_ChangeNameBySocialNetwork) },
			{ 1187824806, typeof(PlayerPrefsModule_DeleteKey) },
			{ 173683440, typeof(PlayerPrefsModule_SetInt) },
			{ 851060409, typeof(PlayerPrefsModule_SetFloat) },
			{ 417597365, typeof(PlayerPrefsModule_SetString) },
			{ 1906261939, typeof(PremiumShopModule_SetDeveloperPayload) },
			{ 1201249400, typeof(PremiumShopModule_ClaimItem) },
			{ -1031356253, typeof(PropertyModule_BuyProperty) },
			{ -309463472, typeof(RewardModule_GiveRewardByID) },
			{ 932851272, typeof(RewardModule_GiveDailyReward) },
			{ 1157667572, typeof(RewardModule_GiveAdDoubleReward) },
			{ -1704464848, typeof(RewardModule_ResetAdReward) },
			{ 1873632470, typeof(UpgradesModule_BuyUpgrade) },
			{ 1874526084, typeof(UpgradesModule_BuyAndForceUpgrade) },
			{ 2088759806, typeof(UpgradesModule_Force) },
			{ 1866003560, typeof(UpgradesModule_ForceByAds) },
			{ 1523373858, typeof(UpgradesModule_CleanCurrentUpgrade) },
			{ 762037849, typeof(WarplanesCompositeDailyRewardsModule_ResetRewards) },
			{ 1893927520, typeof(WarplanesCompositeDailyRewardsModule_ClaimRewards) },
			{ -652207805, typeof(WarplanesCompositeDailyRewardsModule_Refresh) },
			{ -1950416737, typeof(WarplanesPremiumShop_GiveRewardForWatchingAds) },
		};
	}
}
