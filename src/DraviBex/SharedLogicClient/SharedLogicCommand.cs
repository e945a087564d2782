/*
 * Each static method wraps one shared-logic command. It packs its arguments into a payload object
 * of a matching type, serializes that payload into the CommandData bytes of a CommandContainer
 * tagged with a fixed integer CommandId, serializes the container itself, and hands the resulting
 * byte array to a CommandProcessor. The processor is resolved lazily from the dependency container
 * and cached in one static field that every nested module class uses, so a CommandProcessor
 * registration must exist before the first command is sent. Value-returning methods pass through
 * the typed result of ExecuteCommand<T>. Void methods call ExecuteCommand<object> and drop its
 * result.
 */
using S;
using UnityDI;
using UnityEngine;
using DraviBex.SharedLogicBase;
using DraviBex.UniversalSerializer;
using System.Collections.Generic;
using DraviBex.SharedLogic.Modules;
using ModernWarplanes.Definitions;

namespace DraviBex.SharedLogicClient {
    /// <summary>
    /// Holds no instance state. Every entry point is a static method on a nested class grouped by
    /// module, and all of them funnel through the private CommandProcessor property below, so
    /// changing how commands are sent means changing that property or the shared
    /// build-serialize-execute sequence repeated in each wrapper.
    /// </summary>
    public class SharedLogicCommand {

		/// <summary>
		/// The cached processor shared by all nested classes. Only the property getter assigns it,
		/// and nothing in this class resets it, so it lives for the rest of the process once
		/// resolved.
		/// </summary>
		private static CommandProcessor _commandProcessor;

		/// <summary>
		/// Lazy accessor: the first read calls ContainerHolder.Container.Resolve and stores the
		/// result, and later reads return the stored instance. The guard is a plain null test, so a
		/// null from Resolve is not remembered and resolution is tried again on the next command.
		/// </summary>
		private static CommandProcessor CommandProcessor {
			get {
				if (_commandProcessor == null) {
					// Resolution is deferred until a command is actually issued, so
					// ContainerHolder.Container only needs to be ready by the first wrapper call,
					// not when this type is first touched.
					_commandProcessor = ContainerHolder.Container.Resolve<CommandProcessor>();
				}

				return _commandProcessor;
			}
		}

		/// <summary>
		/// Each nested class mirrors one module and contains only static wrappers. The class name
		/// is the prefix of the payload types it builds, such as
		/// AchievementModule_RegisterAchievement, which helps pair a wrapper with its payload type
		/// when editing.
		/// </summary>
		public class AchievementModule {
			
			[SharedCommand("")]
			public static void RegisterAchievement(string achievementId) {
				
				// The payload carries the arguments and CommandId tags the command. No two
				// wrappers in this file share a CommandId, so copying a method as a template
				// without changing its constant would send the new command under an existing
				// command's ID.
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -189499733,
					CommandData = Serializer.Serialize(new AchievementModule_RegisterAchievement {
						achievementId       = achievementId       
					})
				};
	
				// The payload was already turned into bytes above. This second pass serializes the
				// container around it, so the processor receives one byte array holding the ID
				// plus the nested payload bytes.
				byte[] commandData = Serializer.Serialize(commandContainer);
				// No value is expected, so the call is typed as object and whatever it returns is
				// ignored.
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// Both wrappers return a List&lt;ChestsRewardDef&gt; straight from the processor. They
		/// differ in selecting the chest by string ID or by integer rarity, and in their CommandId.
		/// </summary>
		public class ChestModule {
			
			[SharedCommand("")]
			public static List<ChestsRewardDef> GiveChestById(string chestId) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 19103018,
					CommandData = Serializer.Serialize(new ChestModule_GiveChestById {
						chestId       = chestId       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				// The list is returned exactly as ExecuteCommand produced it; this wrapper
				// performs no null or empty check of its own.
				return CommandProcessor.ExecuteCommand<List<ChestsRewardDef>>(commandData);
			}
			
			/// <summary>
			/// Same flow as GiveChestById, but the rarity travels as an int field named chestRarity
			/// with no range check here, so any integer is forwarded unchanged.
			/// </summary>
			[SharedCommand("")]
			public static List<ChestsRewardDef> GiveChestByRarity(int chestRarity) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 2097082761,
					CommandData = Serializer.Serialize(new ChestModule_GiveChestByRarity {
						chestRarity       = chestRarity       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<List<ChestsRewardDef>>(commandData);
			}
		}
		/// <summary>
		/// ClaimRewards carries a withBonus flag. ResetRewards and Refresh send payload objects
		/// with no fields set, so the CommandId alone tells those commands apart.
		/// </summary>
		public class DailyRewardModule {
			
			[SharedCommand("")]
			public static void ResetRewards() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1112322586,
					CommandData = Serializer.Serialize(new DailyRewardModule_ResetRewards {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static ChestsRewardDef ClaimRewards(bool withBonus) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 532971043,
					CommandData = Serializer.Serialize(new DailyRewardModule_ClaimRewards {
						withBonus       = withBonus       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				// Returns a single ChestsRewardDef, unlike the ChestModule wrappers, which return
				// a list.
				return CommandProcessor.ExecuteCommand<ChestsRewardDef>(commandData);
			}
			
			[SharedCommand("")]
			public static int Refresh() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -1904384798,
					CommandData = Serializer.Serialize(new DailyRewardModule_Refresh {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				// The int comes straight from the processor; this wrapper only passes it through
				// and does not interpret it.
				return CommandProcessor.ExecuteCommand<int>(commandData);
			}
		}
		/// <summary>
		/// Groups reward, state-saving, purchase and tutorial wrappers. The argument-free ones
		/// still build and serialize an empty payload object, so CommandData is set in every
		/// container this class creates.
		/// </summary>
		public class HQRaidModule {
			
			[SharedCommand("")]
			public static RaidReward GiveReward() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 594915799,
					CommandData = Serializer.Serialize(new HQRaidModule_GiveReward {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<RaidReward>(commandData);
			}
			
			[SharedCommand("")]
			public static void OnStabDestroyed() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1693604834,
					CommandData = Serializer.Serialize(new HQRaidModule_OnStabDestroyed {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static void SaveShortState(float hp) {
				
				// SaveShortState and SaveStabHp both send one float named hp but under different
				// CommandIds, so calling the wrong one routes the value to the other command.
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 294370832,
					CommandData = Serializer.Serialize(new HQRaidModule_SaveShortState {
						hp       = hp       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static void SaveStabHp(float hp) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1153334412,
					CommandData = Serializer.Serialize(new HQRaidModule_SaveStabHp {
						hp       = hp       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static void ResetShortState() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1429500154,
					CommandData = Serializer.Serialize(new HQRaidModule_ResetShortState {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			/// <summary>
			/// CanBuy and BuyProduct take the same string id and both return bool. Only the payload
			/// type and CommandId distinguish a query from a purchase, so keep the two constants
			/// paired with the right method.
			/// </summary>
			[SharedCommand("")]
			public static bool CanBuy(string id) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1068796868,
					CommandData = Serializer.Serialize(new HQRaidModule_CanBuy {
						id       = id       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
			
			[SharedCommand("")]
			public static bool BuyProduct(string id) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1547507430,
					CommandData = Serializer.Serialize(new HQRaidModule_BuyProduct {
						id       = id       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
			
			[SharedCommand("")]
			public static void FinishTutorial() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 706731195,
					CommandData = Serializer.Serialize(new HQRaidModule_FinishTutorial {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// BuyTicket and UseTicket return the processor's bool. ForceTicketTimeByAds and ResetRaid
		/// send empty payloads and return nothing.
		/// </summary>
		public class HQRaidTicketModule {
			
			[SharedCommand("")]
			public static bool BuyTicket() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -1794048165,
					CommandData = Serializer.Serialize(new HQRaidTicketModule_BuyTicket {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
			
			[SharedCommand("")]
			public static bool UseTicket() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1162571138,
					CommandData = Serializer.Serialize(new HQRaidTicketModule_UseTicket {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
			
			[SharedCommand("")]
			public static void ForceTicketTimeByAds() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -291231004,
					CommandData = Serializer.Serialize(new HQRaidTicketModule_ForceTicketTimeByAds {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static void ResetRaid() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 983034393,
					CommandData = Serializer.Serialize(new HQRaidTicketModule_ResetRaid {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// ResetEventCurrency sends an empty payload. TradeCurrency forwards a single string id and
		/// returns the processor's bool.
		/// </summary>
		public class MoneyModule {
			
			[SharedCommand("")]
			public static void ResetEventCurrency() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 235869109,
					CommandData = Serializer.Serialize(new MoneyModule_ResetEventCurrency {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static bool TradeCurrency(string id) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1753189569,
					CommandData = Serializer.Serialize(new MoneyModule_TradeCurrency {
						id       = id       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
		}
		public class PlayerIdentityModule {
			
			/// <summary>
			/// ChangeName returns the processor's bool. ChangeNameBySocialNetwork takes the same
			/// single name argument but returns nothing, so callers of that variant get no result
			/// back.
			/// </summary>
			[SharedCommand("")]
			public static bool ChangeName(string name) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -1435990490,
					CommandData = Serializer.Serialize(new PlayerIdentityModule_ChangeName {
						name       = name       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
			
			[SharedCommand("")]
			public static void ChangeNameBySocialNetwork(string name) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 325109739,
					CommandData = Serializer.Serialize(new PlayerIdentityModule_ChangeNameBySocialNetwork {
						name       = name       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// Each wrapper here sends a key, and the setters also send a typed value. The value's type
		/// is fixed by which method is called, not detected from the data.
		/// </summary>
		public class PlayerPrefsModule {
			
			[SharedCommand("")]
			public static void DeleteKey(string key) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1187824806,
					CommandData = Serializer.Serialize(new PlayerPrefsModule_DeleteKey {
						key       = key       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			/// <summary>
			/// Example: SetInt("volume", 5) builds PlayerPrefsModule_SetInt with key "volume" and
			/// intValue 5, serializes it into CommandData under CommandId 173683440, serializes the
			/// container, and passes those bytes to ExecuteCommand&lt;object&gt;, discarding the
			/// result.
			/// </summary>
			[SharedCommand("")]
			public static void SetInt(string key, int intValue) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 173683440,
					CommandData = Serializer.Serialize(new PlayerPrefsModule_SetInt {
						key       = key       ,
						intValue       = intValue       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			/// <summary>
			/// Follows SetInt, but the value field is floatValue and the CommandId is its own, so a
			/// float must go through this method rather than SetInt.
			/// </summary>
			[SharedCommand("")]
			public static void SetFloat(string key, float floatValue) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 851060409,
					CommandData = Serializer.Serialize(new PlayerPrefsModule_SetFloat {
						key       = key       ,
						floatValue       = floatValue       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			/// <summary>
			/// The string variant uses the field stringValue and a separate CommandId. A null
			/// stringValue or key is forwarded to the serializer as-is, since nothing here checks
			/// it.
			/// </summary>
			[SharedCommand("")]
			public static void SetString(string key, string stringValue) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 417597365,
					CommandData = Serializer.Serialize(new PlayerPrefsModule_SetString {
						key       = key       ,
						stringValue       = stringValue       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// Both wrappers return nothing. SetDeveloperPayload forwards one string, and ClaimItem
		/// forwards a SKU together with a purchase receipt.
		/// </summary>
		public class PremiumShopModule {
			
			[SharedCommand("")]
			public static void SetDeveloperPayload(string developerPayload) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1906261939,
					CommandData = Serializer.Serialize(new PremiumShopModule_SetDeveloperPayload {
						developerPayload       = developerPayload       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			/// <summary>
			/// The UnityPurchaseReceipt object is serialized together with skuId inside one
			/// payload, so the whole receipt travels in CommandData rather than a reference to it.
			/// </summary>
			[SharedCommand("")]
			public static void ClaimItem(string skuId, UnityPurchaseReceipt receipt) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1201249400,
					CommandData = Serializer.Serialize(new PremiumShopModule_ClaimItem {
						skuId       = skuId       ,
						receipt       = receipt       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// A single void wrapper that forwards one property ID string.
		/// </summary>
		public class PropertyModule {
			
			[SharedCommand("")]
			public static void BuyProperty(string propertyId) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -1031356253,
					CommandData = Serializer.Serialize(new PropertyModule_BuyProperty {
						propertyId       = propertyId       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// GiveRewardByID returns a RewardItemInfo from the processor. The other wrappers return
		/// nothing, and two of them send empty payloads.
		/// </summary>
		public class RewardModule {
			
			[SharedCommand("")]
			public static RewardItemInfo GiveRewardByID(string rewardID) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -309463472,
					CommandData = Serializer.Serialize(new RewardModule_GiveRewardByID {
						rewardID       = rewardID       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<RewardItemInfo>(commandData);
			}
			
			/// <summary>
			/// Unlike GiveRewardByID, this sends a whole CurrencyCostSharedLogic object as its
			/// argument, which is serialized inside the payload.
			/// </summary>
			[SharedCommand("")]
			public static void GiveDailyReward(CurrencyCostSharedLogic reward) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 932851272,
					CommandData = Serializer.Serialize(new RewardModule_GiveDailyReward {
						reward       = reward       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static void GiveAdDoubleReward() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1157667572,
					CommandData = Serializer.Serialize(new RewardModule_GiveAdDoubleReward {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static void ResetAdReward() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -1704464848,
					CommandData = Serializer.Serialize(new RewardModule_ResetAdReward {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// BuyUpgrade, BuyAndForceUpgrade and Force return the processor's bool. ForceByAds and
		/// CleanCurrentUpgrade return nothing and send empty payloads.
		/// </summary>
		public class UpgradesModule {
			
			[SharedCommand("")]
			public static bool BuyUpgrade(string itemId, int level) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1873632470,
					CommandData = Serializer.Serialize(new UpgradesModule_BuyUpgrade {
						itemId       = itemId       ,
						level       = level       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
			
			/// <summary>
			/// Takes the same (itemId, level) pair as BuyUpgrade but builds a different payload
			/// type under its own CommandId, so the two calls are not interchangeable despite
			/// identical signatures.
			/// </summary>
			[SharedCommand("")]
			public static bool BuyAndForceUpgrade(string itemId, int level) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1874526084,
					CommandData = Serializer.Serialize(new UpgradesModule_BuyAndForceUpgrade {
						itemId       = itemId       ,
						level       = level       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
			
			[SharedCommand("")]
			public static bool Force() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 2088759806,
					CommandData = Serializer.Serialize(new UpgradesModule_Force {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
			
			[SharedCommand("")]
			public static void ForceByAds() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1866003560,
					CommandData = Serializer.Serialize(new UpgradesModule_ForceByAds {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static void CleanCurrentUpgrade() {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1523373858,
					CommandData = Serializer.Serialize(new UpgradesModule_CleanCurrentUpgrade {})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
		}
		/// <summary>
		/// Mirrors DailyRewardModule's ResetRewards, ClaimRewards and Refresh, but each command
		/// adds a moduleType string and uses its own CommandId, so the two sets cannot be swapped
		/// for one another.
		/// </summary>
		public class WarplanesCompositeDailyRewardsModule {
			
			[SharedCommand("")]
			public static void ResetRewards(string moduleType) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 762037849,
					CommandData = Serializer.Serialize(new WarplanesCompositeDailyRewardsModule_ResetRewards {
						moduleType       = moduleType       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				CommandProcessor.ExecuteCommand<object>(commandData);
			}
			
			[SharedCommand("")]
			public static ChestsRewardDef ClaimRewards(string moduleType, bool withBonus) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = 1893927520,
					CommandData = Serializer.Serialize(new WarplanesCompositeDailyRewardsModule_ClaimRewards {
						moduleType       = moduleType       ,
						withBonus       = withBonus       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				// Returns a single ChestsRewardDef. moduleType and withBonus are both placed in
				// the same payload before serialization.
				return CommandProcessor.ExecuteCommand<ChestsRewardDef>(commandData);
			}
			
			[SharedCommand("")]
			public static int Refresh(string moduleType) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -652207805,
					CommandData = Serializer.Serialize(new WarplanesCompositeDailyRewardsModule_Refresh {
						moduleType       = moduleType       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				return CommandProcessor.ExecuteCommand<int>(commandData);
			}
		}
		/// <summary>
		/// The class name lacks the Module suffix used by its siblings. Its payload type prefix,
		/// WarplanesPremiumShop_, matches that name rather than a suffixed one.
		/// </summary>
		public class WarplanesPremiumShop {
			
			[SharedCommand("")]
			public static bool GiveRewardForWatchingAds(string itemName) {
				
				CommandContainer commandContainer = new CommandContainer() {
					CommandId   = -1950416737,
					CommandData = Serializer.Serialize(new WarplanesPremiumShop_GiveRewardForWatchingAds {
						itemName       = itemName       
					})
				};
	
				byte[] commandData = Serializer.Serialize(commandContainer);
				// Returns the processor's bool for the ad-reward command, keyed by the itemName
				// string sent in the payload.
				return CommandProcessor.ExecuteCommand<bool>(commandData);
			}
		}
	}
}
