/*
 * Grants gold for watching a rewarded video ad and then holds a cooldown counted in one-second
 * ticks. GetGold and GetGoldWithCallback ask the ads controller to show the ad. TickTimer starts
 * only if the ad starts and _useTimer is on, and _timerInProgress blocks new requests until the
 * cooldown ends. OnAdsCompleted is the default completion handler: it shows the reward message,
 * sends analytics and adds the gold. IsTimer, GetDelayTime and GetDelayTimeProcent expose the
 * cooldown to UI such as the get-gold button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainMenuUIGetGoldFromAdsPanel : MonoBehaviour
{
    public ObscuredInt _goldFromAds = 2;
    [Header("Use timer after view")]
    public ObscuredBool _useTimer = true;
    public ObscuredInt _timeDelayMaxEditor = 3;
    public ObscuredInt _timeDelayMax = 60;

    private ObscuredInt _curretTimerTick = 0;
    private MainMenuUiMessageBox _messageBox;
    private CurrencyBehaviour _currencyBehaviour;
    private bool _timerInProgress = false;

    void Start()
    {
        _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
        _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
    }

    public void GetGoldFreeTest()
    {
        GetGold();
    }

    public void GetGold()
    {
        if (_timerInProgress)
        {
            return;
        }
        if (StandartAds() && _useTimer)
        {
            StartTimer();
        }
    }

    /// <summary>
    /// A supplied callback replaces OnAdsCompleted, so this path adds no gold and shows no reward
    /// message itself; the caller handles completion.
    /// </summary>
    public void GetGoldWithCallback(System.Action onCompleted)
    {
        if (_timerInProgress)
        {
            return;
        }
        if (StandartAds(onCompleted) && _useTimer)
        {
            StartTimer();
        }
    }

    public void OnAdsCompleted()
    {
        // The amount comes from _goldFromAds, so the text always matches the gold added below.
        string message = ScriptLocalization.Get("You got") + " <color=orange><size=40>" + ((int)_goldFromAds).ToString() + "</size></color>" + " " + ScriptLocalization.Get("gold coins. Thank you!");
        _messageBox.ShowMessageBox(ScriptLocalization.Get("REWARD"), message, MainMenuUiMessageBoxType.Message);
        SendAnalytics();     
        _currencyBehaviour.AddCurrency(CurrencyType.Gold, _goldFromAds, "Ads");
    }

    private bool StandartAds(System.Action onCompleted = null)
    {
		// A false result means the ad did not start, and no cooldown follows. The warning shown
		// depends on whether the device has internet.
		if (!UnityAdsController.Instance.ShowAd (UnityAdsController.Placements.RewardedVideo, onCompleted ?? OnAdsCompleted)) {
			if(!Utilities.IsinternetEnabled())
			{ 
				_messageBox.ShowMessageBox(ScriptLocalization.Get("WARNING"), ScriptLocalization.Get("Please switch on internet for unlock this feature"), MainMenuUiMessageBoxType.Message);
			}
			else
			{ 
				_messageBox.ShowMessageBox(ScriptLocalization.Get("WARNING"), ScriptLocalization.Get("Please try this feature later"), MainMenuUiMessageBoxType.Message);
			}
			return false;
		}	
		return true;
    }

    private void SendAnalytics()
    {
        if(AnalyticsBehaviour.Instance == null)
        {
            return;
        }
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("By Golds", Application.loadedLevelName);
        AnalyticsBehaviour.Instance.AddEvent("Show Ads", parameters);
    }

    private void StartTimer()
    {
        _timerInProgress = true;
        StartCoroutine(TickTimer());
    }

    /// <summary>
    /// In the editor the shorter limit applies: with the field defaults, 3 ticks instead of 60.
    /// </summary>
    private ObscuredInt GetTimeDelayMax()
    {
        if (Application.isEditor)
        {
            return _timeDelayMaxEditor;
        }
        return _timeDelayMax;
    }

    private IEnumerator TickTimer()
    {
        while (_timerInProgress)
        {
            yield return new WaitForSeconds(1);
            // The counter is reset to 0 when it reaches the limit, so each cooldown counts up from
            // zero.
            _curretTimerTick++;
            if (_curretTimerTick >= GetTimeDelayMax())
            {
                _curretTimerTick = 0;
                _timerInProgress = false;
            }
        }
    }

    public bool IsTimer()
    {
        return _timerInProgress;
    }

    /// <summary>
    /// Seconds left, for example 45 when the limit is 60 and 15 ticks have passed.
    /// </summary>
    public int GetDelayTime()
    {
        return GetTimeDelayMax() - _curretTimerTick;
    }

    /// <summary>
    /// Elapsed fraction: 15 of 60 ticks gives 0.25. The counter is reset on reaching the limit, so
    /// the value stays below 1.
    /// </summary>
    public float GetDelayTimeProcent()
    {
        return (1.0f / (int)GetTimeDelayMax()) * (int)_curretTimerTick;
    }
}
