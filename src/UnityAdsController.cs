/*
 * Wraps Unity Ads: one persistent instance initializes the SDK with the id for the platform, maps
 * Placements to placement strings, and routes each show result to that call's callbacks. "Force"
 * ads are capped per day. A count and the time of the first counted ad are stored in
 * PlayerPrefsExtended, and both are cleared once more than a day has passed since that first ad.
 * While the cap is reached, a cooldown message with the time left is shown instead of an ad. The
 * cap comes from the "adsForceUpgrade" setting, or is 6 when that setting is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using DraviBex.ServerShared;
using ModernWarplanes.Definitions;
using DraviBex.UI;
using DraviBex.ServerClientUtils;

public class UnityAdsController : MonoBehaviour
{
    #region Const

    const string ANDROID_ID = "YOUR_ANDROID_GAME_ID";
    const string IOS_ID = "YOUR_IOS_GAME_ID";

    #endregion

    #region Fields

    /// <summary>
    /// Every enum value needs an entry, because GetPlacement uses the indexer, which throws for a
    /// missing key.
    /// </summary>
    readonly Dictionary<Placements, string> _placementsAliases = new Dictionary<Placements, string>
    {
        {Placements.RewardedVideo, "rewardedVideo"},
        {Placements.Video, "video"},
        {Placements.suggestedAds, "suggestedAds"},
        {Placements.hqRaidSpeedUp, "hqRaidSpeedUp"}
    };

    static UnityAdsController _instance;

    /// <summary>
    /// Only the latest ShowAd call's callbacks are kept; a new call replaces or clears them.
    /// </summary>
    Action _completedCallback;
    Action _faildedCallback;
    Action _skippedCallback;
    SharedTime _sharedTime;
    int _seenAdsToday;
    /// <summary>
    /// Default cap, replaced in Awake when the settings entry exists.
    /// </summary>
    int _maxAdsInDay = 6;
    const string _todayShowedAdsKey = "todayShowedAds";
    const string _firstAdsShowedTimeKey = "firstAdsShowedTime";
    MainMenuUiMessageBox _messageBox;

    #endregion

    //---------------------------------------------------------
    #region Properties

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static UnityAdsController Instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    //-----------------------------------------------------------
    #region MonoBehaviour

    void Awake()
    {
        // Singleton
        if (_instance)
        {
            Debug.LogWarning("[" + GetType() + "] instance already exist.", this);
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
            return;
        }
        _instance = this;

        // Dont destroy
        DontDestroyOnLoad(gameObject);


        // Every platform other than Android, including the editor, uses the iOS id.
        string gameId = Application.platform == RuntimePlatform.Android ? ANDROID_ID : IOS_ID;
        // Check support
        if (Advertisement.isSupported)
        {
            // Initialize with debug build mode
            Advertisement.Initialize(gameId, Debug.isDebugBuild);
        }
        else
        {
            Debug.LogWarning("[" + GetType() + "] Using unsupported platform.", this);
        }

        Settings settingsElement = null;
        // A null anywhere in this chain leaves settingsElement null, and the default cap stays.
        if (DefinitionsContainer.instance != null && DefinitionsContainer.instance.data != null && DefinitionsContainer.instance.data.Settingss != null)
            settingsElement = DefinitionsContainer.instance.data.Settingss.Find(x => x.id == "adsForceUpgrade");
        if (settingsElement != null)
        {
            _maxAdsInDay = (int)settingsElement.value;
        }
        else
        {
            DevLog.LogWarning("Didn't found force settings");
        }
        // Resolving SharedTime must happen before CheckAdsCounter, which reads the current time
        // from it.
        UnityDI.ContainerHolder.Container.BuildUp(this);
        _sharedTime = UnityDI.ContainerHolder.Container.Resolve<SharedTime>();
        CheckAdsCounter();
    }

    #endregion

    //---------------------------------------------------------
    #region Methods

    public bool ShowAd(Placements placement, Action onCompleted = null, Action onFailed = null, Action onSkipped = null)
    {
        // The alias lookup runs before any check, so an unmapped placement throws before anything
        // else happens.
        string placementAlias = GetPlacement(placement);

        // Clear callbacks first
        _completedCallback = null;
        _faildedCallback = null;
        _skippedCallback = null;

        // Check initialization
        if (!Advertisement.isInitialized)
        {
            Debug.LogError("[" + GetType() + "] Not initialized. Check that prefab placed on the scene and initialized properly.", this);
            // Fails without showing the player any message, unlike the not-ready case.
            return false;
        }

        // Check show readiness
        if (Advertisement.IsReady(placementAlias))
        {
            // The flag is raised before showing and lowered in HandleShowResult.
            PushNotifications.PushNotificationsTracker.inAds = true;

            // Define callbacks
            _completedCallback = onCompleted;
            _faildedCallback = onFailed;
            _skippedCallback = onSkipped;

            ShowOptions opts = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            // show it
            Advertisement.Show(placementAlias, opts);
            return true;
        }
        else
        {
            // When the ad is not ready, a generic warning is shown, the method returns false, and
            // no callbacks are kept.
            GenericMessageBoxScreen.Show(new GenericMessageBoxDef()
            {
                AutoHide = true,
                ButtonAAction = () => { },
                ButtonALabel = I2.Loc.ScriptLocalization.Get("OK"),
                Caption = I2.Loc.ScriptLocalization.Get("WARNING"),
                Description = I2.Loc.ScriptLocalization.Get("AdsNotReady")
            });
        }
        return false;
    }

    public bool haveForceAds
    {
        get
        {
            // With a cap of 6, five ads seen gives true and six gives false.
            return _seenAdsToday < _maxAdsInDay;
        }
    }

    public bool ShowForceAds(Placements placement, Action onCompleted = null, Action onFailed = null, Action onSkipped = null)
    {
        // The count is refreshed first, so a window older than a day resets before the cap is
        // checked.
        CheckAdsCounter();
        if (haveForceAds)
        {
            // Only a finished ad counts toward the cap. No failure or skip handlers are passed, so
            // callers of this method get no notice of those outcomes.
            return ShowAd(placement, () =>
                {
                    OnForceAdsFinished();
                    if (onCompleted != null)
                        onCompleted();
                }, null, null);
        }
        else
        {
            ShowAdsCooldownMsg();
        }
        return false;
    }

    public string GetPlacement(Placements placement)
    {
        return _placementsAliases[placement];
    }

    #endregion

    #region Internal methods

    void HandleShowResult(ShowResult result)
    {
        // The flag is cleared for every result, before any callback runs.
        PushNotifications.PushNotificationsTracker.inAds = false;
        switch (result)
        {
            case ShowResult.Finished:
                if (_completedCallback != null)
                    _completedCallback();
                break;
            case ShowResult.Skipped:
                if (_skippedCallback != null)
                    _skippedCallback();
                break;
            case ShowResult.Failed:
                if (_faildedCallback != null)
                    _faildedCallback();
                break;
        }
    }

    void OnForceAdsFinished()
    {
        // The time is stamped only by the first counted ad, so the one-day window starts at that
        // ad and not at midnight.
        if (!PlayerPrefsExtended.HasKey(_firstAdsShowedTimeKey))
        {
            PlayerPrefsExtended.SetLong(_firstAdsShowedTimeKey, _sharedTime.Now.Ticks);
        }
        _seenAdsToday++;
        // The count is saved so it survives a restart within the window.
        PlayerPrefsExtended.SetInt(_todayShowedAdsKey, _seenAdsToday);
    }

    void ShowAdsCooldownMsg()
    {
        // If the first ad was 22h30m ago, the time left is 1h30m and the message uses "hm_short"
        // with 1 and 30. If 40 minutes are left, Hours is 0 and "minutes" is used with 40.
        TimeSpan timeLeft = TimeSpan.FromDays(1) - TimeSpan.FromTicks(_sharedTime.Now.Ticks - PlayerPrefsExtended.GetLong(_firstAdsShowedTimeKey));
        string message = I2.Loc.ScriptLocalization.Get("ads_cooldown");
        // TimeSpan.Hours is the hours part of the span (0 to 23), not the total number of hours.
        if (timeLeft.Hours > 0)
        {
            message += string.Format(I2.Loc.ScriptLocalization.Get("hm_short"), timeLeft.Hours, timeLeft.Minutes);
        }
        else
        {
            message += string.Format(I2.Loc.ScriptLocalization.Get("minutes"), timeLeft.Minutes);
        }
        // Without a message box in the scene, the cooldown notice is not shown.
        if (messageBox != null)
        {
            
            messageBox.ShowMessageBox(I2.Loc.ScriptLocalization.Get("WARNING"), message, MainMenuUiMessageBoxType.Message, null, null, true);
        }
    }

    void CheckAdsCounter()
    {
        if (PlayerPrefsExtended.HasKey(_firstAdsShowedTimeKey))
        {
            // Thirty hours after the first ad, TotalDays is 1.25, so the counter resets. At
            // exactly 24 hours TotalDays is 1, which does not pass the greater-than test.
            TimeSpan timeSpent = TimeSpan.FromTicks(_sharedTime.Now.Ticks - PlayerPrefsExtended.GetLong(_firstAdsShowedTimeKey));

            // The reset happens here, at Awake and before each force ad, so the count rolls over
            // while the app stays running.
            if (timeSpent.TotalDays > 1)
            {
                PlayerPrefsExtended.DeleteKey(_firstAdsShowedTimeKey);
                PlayerPrefsExtended.DeleteKey(_todayShowedAdsKey);
                _seenAdsToday = 0;
                DevLog.Log("Reset ads timer");
                return;
            }
        }

        // Reached when the window is still open, or when no window has started yet.
        _seenAdsToday = PlayerPrefsExtended.GetInt(_todayShowedAdsKey);
        DevLog.Log("Forces by ads today : " + _seenAdsToday);
    }

    MainMenuUiMessageBox messageBox
    {
        get
        {
            if (_messageBox == null)
            {
                // The scene is searched again on each access while no box has been found.
                _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
            }
            return _messageBox;
        }
    }
    #endregion

    //-----------------------------------------------------------
    #region Nested

    public enum Placements
    {
        RewardedVideo,
        Video,
        suggestedAds,
        hqRaidSpeedUp
    }

    #endregion
}
