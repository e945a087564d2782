/*
 * Collects gameplay, screen, session and purchase analytics and forwards them to Analytic and
 * GameAnalytics. Most state is static, so other code can record a battle with AddBattle, a screen
 * change with ChangeMenu and a battle exit with TrackQuitFromBattle without holding an instance.
 * The MonoBehaviour instance handles the Unity lifecycle events. Start loads the persisted session
 * and battle counters and subscribes ValidatePurchase to the purchaser. The purchaser's server
 * validation callback then passes valid, non-test purchases of known premium shop items on to
 * Purchased. Pausing or quitting sends a session summary and, if a match timestamp is set, also
 * reports the battle as abandoned.
 */
using System.Collections.Generic;
using UnityEngine;
using GameAnalyticsSDK;
using System;
using UnityEngine.Purchasing;
using DraviBex.SharedLogic;

using UnityDI;
using DraviBex.ClientConfig;
using IapValidator;
using DraviBex.ServerShared;
using DraviBex.PremiumShop;
using CodeStage.AntiCheat.ObscuredTypes;

public class AnalyticsHelpers : MonoBehaviour
{
    [Dependency]
    Config _config;

    [Dependency]
    Definitions _defs;

    [Dependency]
    Purchaser _purchaser;

    public static GameTypeMode CurrentGameMode;
    /// <summary>
    /// A non-zero value is what the pause and quit handlers take to mean a match is running.
    /// </summary>
    public static float MatchStartTimeStamp;
    public static int Kills;
    public static int Deaths;
    public static string LastTransferToPremiumShop;

    /// <summary>
    /// Counts the sessions started before this one. Start reads the stored count, with 0 as the
    /// default, and writes back count plus one, so a first launch reports 0.
    /// </summary>
    public static int SessionNumber = 0;
    /// <summary>
    /// _battlesTotal is persisted under BATTLES_TOTAL_NAME across launches, while
    /// _battlesPerSession lives only in memory and starts at zero each run.
    /// </summary>
    private static int _battlesTotal = 0;
    private static int _battlesPerSession = 0;

    private const string SESSION_NUMBER_NAME = "sessions_count";
    private const string BATTLES_TOTAL_NAME = "battles_total";
    private const string WAS_FIRST_PURCHASE_NAME = "was_first_purchase";

    /// <summary>
    /// _menuOpened is the screen currently shown; it is also sent as the context string for
    /// purchase, session and disconnect events.
    /// </summary>
    private static MainMenuUiState.UserInterfaceState _menuOpened;
    private static MainMenuUiState.UserInterfaceState _menuLeft;

    private static float _gameStartedTimeStamp;
    private static float _menuOpenedTimeStamp;

    /// <summary>
    /// Set once the first arrival in the main menu or training level has been timed, so load time
    /// is reported at most once per run.
    /// </summary>
    private static bool _isLoadingTracked;

    /// <summary>
    /// Created lazily by the validator property and reused for all later validations.
    /// </summary>
    private IapValidatorClient _validator;

    void Start()
    {
        // Injects the [Dependency] fields; _purchaser is used a few lines below, so this must run
        // first.
        ContainerHolder.Container.BuildUp(this);

        // Session length and load times are measured from this Time.time value, in seconds.
        _gameStartedTimeStamp = Time.time;
        SessionNumber = PlayerPrefsProxy.GetInt(SESSION_NUMBER_NAME);
        _battlesTotal = PlayerPrefsProxy.GetInt(BATTLES_TOTAL_NAME);
        PlayerPrefsProxy.SetInt(SESSION_NUMBER_NAME, SessionNumber + 1);

        // Purchase group 0 maps to experiment group A, and any other value maps to B.
        GameAnalytics.SetCustomDimension01(BillingManager.instance.userPurchaseGroup == 0 ? "ExperimentGroupA" : "ExperimentGroupB");

        _purchaser.OnProductPurchased += ValidatePurchase;
    }

    void OnDestroy()
    {
        // Checks that the purchaser is still available before unsubscribing the handler added in
        // Start.
        if (_purchaser)
        {
            _purchaser.OnProductPurchased -= ValidatePurchase;
        }
    }

    public static void AddBattle()
    {
        // Counts the battle both for this run and in the persisted total, saving the total
        // immediately.
        _battlesPerSession++;
        _battlesTotal++;

        PlayerPrefsProxy.SetInt(BATTLES_TOTAL_NAME, _battlesTotal);
    }

    public static void TrackQuitFromBattle(string abandonType)
    {
        ModernWarplanes.Tuple<string, string, string> playerData = GetPlayerData();
        int numPlayersOrAi = CalculateAllPlayersOrAi();

        // Match duration is Time.time minus MatchStartTimeStamp; a match started at 120.0 and
        // abandoned at 300.5 reports 180.5.
        Analytic.MatchAbandoned((Time.time - MatchStartTimeStamp).ToString(),
                                abandonType,
                                Kills.ToString(),
                                Deaths.ToString(),
                                CurrentGameMode.ToString(),
                                numPlayersOrAi.ToString(),
                                playerData.Item1,
                                playerData.Item2,
                                playerData.Item3);

        // Resetting to zero stops a later pause or quit from reporting the same match again, and
        // clears the counters for the next match.
        MatchStartTimeStamp = 0;
        Kills = 0;
        Deaths = 0;
    }

    public static void ChangeMenu(MainMenuUiState.UserInterfaceState menu, float timeStamp)
    {
        // The screen being left is reported with the time spent on it: opened at 10 and replaced
        // at 25 gives 15. On the first call, the previous screen is the enum default and its time
        // counts from zero.
        _menuLeft = _menuOpened;
        _menuOpened = menu;

        Analytic.ScreenVisited(_menuLeft.ToString(),
                               (timeStamp - _menuOpenedTimeStamp).ToString(),
                               SessionNumber.ToString());

        _menuOpenedTimeStamp = timeStamp;

        // Load time runs from Start to the first ChangeMenu call made while in the main menu or
        // the training level; every later call skips this block.
        if (!_isLoadingTracked)
        {
            if (Utilities.IsMainMenu())
            {
                _isLoadingTracked = true;

                Analytic.TimeToLoadMenu((timeStamp - _gameStartedTimeStamp).ToString());
            }
            else if (Utilities.IsTrainingLevel())
            {
                _isLoadingTracked = true;

                Analytic.TimeToLoadTutorial((timeStamp - _gameStartedTimeStamp).ToString());
            }
        }
    }

    public static int CalculateAllPlayersOrAi()
    {
        // FindObjectsOfType returns only active objects, so the sum counts the ships and bots
        // present in the scene at call time.
        int numPlayers = UnityEngine.Object.FindObjectsOfType<VehShip>().Length;
        int numBots = UnityEngine.Object.FindObjectsOfType<BoatAritifitialInteligence>().Length;

        return numBots + numPlayers;
    }

    public static ModernWarplanes.Tuple<string, string, string> GetPlayerData()
    {
        // The tuple order is ship, primary, secondary, and TrackQuitFromBattle sends these as
        // Item1 to Item3.
        var loadoutData = BB_LodoutData.instance;
        string shipID = SafeGetComponent.GetComponentSafe<BB_Item>(loadoutData.ship).itemId;
        string secondaryWeaponID = SafeGetComponent.GetComponentSafe<BB_Item>(loadoutData.secondaryWeapon).itemId;
        string primaryWeaponID = SafeGetComponent.GetComponentSafe<BB_Item>(loadoutData.primaryWeapon).itemId;

        return new ModernWarplanes.Tuple<string, string, string>(shipID, primaryWeaponID, secondaryWeaponID);
    }

    public static void Purchased(string itemId, string group, int cost, string currencyCode, Product product)
    {
        Analytic.InAppPurchase(itemId, group, _menuOpened.ToString(), SessionNumber.ToString());

        // соберем данные для отправки в события GameAnalytics.
        var jsonObject = GetReceiptData(product.receipt);

        // GameAnalytics takes the amount in cents, so a localized price of 2.5 becomes 250; any
        // smaller fraction is dropped by the int cast.
        double costInDouble = Convert.ToDouble(product.metadata.localizedPrice);
        int costCents = (int)(costInDouble * 100);

        // If GetReceiptData returned null, indexing it throws here; that exception and any other
        // from the event call are swallowed, so the remaining events still run.
        try
        {
            GameAnalytics.NewBusinessEventGooglePlay(currencyCode, costCents, group, itemId, _menuOpened.ToString(),
                                                     (string)jsonObject["json"], (string)jsonObject["signature"]);
        }
        catch (Exception)
        { }

        Debug.Log("[GameAnalytics]: currencyCode : {" + currencyCode
                  + "}\n{cost)}: {" + cost
                  + "}\n{group}: {" + group
                  + "}\n{itemId}: {" + itemId
                  + "}\n{_menuOpened.ToString}: {" + _menuOpened.ToString()
                  + "}\n");

        // если это первый покупка - отправим специальное событие.
        if (PlayerPrefsProxy.GetInt(WAS_FIRST_PURCHASE_NAME, 0) == 0)
        {
            // The flag is stored before the event is built, so FirstInAppPurchase is attempted
            // only once per stored prefs, even if the lines below throw.
            PlayerPrefsProxy.SetInt(WAS_FIRST_PURCHASE_NAME, 1);

            // отправим событите FirstInAppPurchase
            var currencyB = UnityEngine.Object.FindObjectOfType<CurrencyBehaviour>();
            // Expects a CurrencyBehaviour in the scene; the soft and hard balances at the moment
            // of the first purchase are attached to the event.
            ObscuredInt soft = currencyB.GetCurency(CurrencyType.SC).Value;
            ObscuredInt hard = currencyB.GetCurency(CurrencyType.HC).Value;

            Analytic.FirstInAppPurchase(itemId,
                                        cost.ToString(),
                                        group,
                                        _menuOpened.ToString(),
                                        SessionNumber.ToString(),
                                        soft.ToString(),
                                        hard.ToString());
        }
    }
    /// <summary>
    /// Expects the store receipt JSON to hold a Payload string that is itself JSON. Returns the
    /// inner object only when it has both json and signature keys, otherwise null.
    /// </summary>
    private static Dictionary<string, object> GetReceiptData(string receipt)
    {
        Dictionary<string, object> jsonObject = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
        if (jsonObject == null)
            return null;

        Dictionary<string, object> jsonObject2 = (Dictionary<string, object>)MiniJson.JsonDecode((string)jsonObject["Payload"]);
        if (jsonObject2 == null || !jsonObject2.ContainsKey("json") || !jsonObject2.ContainsKey("signature"))
            return null;

        return jsonObject2;
    }

    private static void SendSessionStatus()
    {
        var currencyB = UnityEngine.Object.FindObjectOfType<CurrencyBehaviour>();
        ObscuredInt soft = currencyB.GetCurency(CurrencyType.SC).Value;
        ObscuredInt hard = currencyB.GetCurency(CurrencyType.HC).Value;

        // Reports session length as Time.time since Start, along with the current screen, balances
        // and battle counts.
        Analytic.SessionStatus((Time.time - _gameStartedTimeStamp).ToString(),
                               _menuOpened.ToString(),
                               soft.ToString(),
                               hard.ToString(),
                               _battlesPerSession.ToString(),
                               _battlesTotal.ToString(),
                               SessionNumber.ToString());
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Only the transition into pause reports; resuming does nothing.
        if (pauseStatus)
        {
            SendSessionStatus();

            if (MatchStartTimeStamp != 0)
                TrackQuitFromBattle("Minimized");
        }
    }

    void OnApplicationQuit()
    {
        SendSessionStatus();

        if (MatchStartTimeStamp != 0)
            TrackQuitFromBattle("Close_game");
    }

    public static void Disconnect()
    {
        Analytic.Disconnect(_menuOpened.ToString());
    }

    /// <summary>
    /// Built on first access from the configured validator URL and cached in _validator.
    /// </summary>
    private IapValidatorClient validator
    {
        get
        {
            if (_validator == null)
            {
                if (_config == null || string.IsNullOrEmpty(_config.IapValidatorUrl))
                {
                    DevLog.LogError("[IAPManager] Can't get validator url");
                }

                _validator = new IapValidatorClient(_config.IapValidatorUrl);
                if (_validator == null)
                {
                    DevLog.LogError("[IAPManager] Can't get validator");
                }
            }

            return _validator;
        }
    }

    private void ValidatePurchase(Product product)
    {
        DevLog.LogError("[IAPManager] call ValidatePurchase");

        // Validation completes in a callback. Only a valid, non-test result for a product found in
        // the premium shop definitions reaches Purchased; test results are only logged.
        validator.ValidateReceipt(product, (validatedProduct, result) =>
        {
            if (result == null)
            {
                string productId = null;
                if (validatedProduct != null && validatedProduct.definition != null)
                {
                    productId = validatedProduct.definition.id;
                }

                DevLog.LogError("[IAPManager] validation result is null: " + productId);
            }
            else
            {
                DevLog.Log("[IAPManager] validation result: " + result.IsValid + " " + result.IsTest);

                if (result.IsValid)
                {
                    // Products missing from the premium shop definitions are not reported.
                    if (!_defs.WarplanesPremiumShopItemDefDict.ContainsKey(product.definition.id))
                    {
                        return;
                    }

                    var itemDef = _defs.WarplanesPremiumShopItemDefDict[product.definition.id];


                    if (!result.IsTest)
                    {
                        // cost is the localized price truncated to an int, so 4.99 becomes 4;
                        // Purchased derives the exact cents again from product.
                        Purchased
                            (
                            itemId: product.definition.id,
                            group: itemDef.Type,
                            cost: (int)product.metadata.localizedPrice,
                            currencyCode: product.metadata.isoCurrencyCode,
                            product: product
                            );

                    }
                    else
                    {
                        DevLog.Log($"[IAPManager] skip test result: {product.definition.id} {itemDef.Type} {product.metadata.localizedPrice} {product.metadata.isoCurrencyCode} {product}");
                    }
                }
            }
        });
    }
}
