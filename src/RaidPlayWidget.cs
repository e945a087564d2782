/*
 * Drives a raid tile by reading the raid state from an HQRaidManager found in the scene and
 * showing or hiding the lock, progress, reward and timer elements to match. It redraws on enable
 * and whenever the manager raises onRaidStateChanged, and it listens only while enabled. During a
 * battle, a coroutine refreshes the countdown once a second. Pressing play goes through the
 * manager, whose callback records analytics and starts the selected game unless an anti-cheat flag
 * is set.
 */
using System.Collections;
using HQRaid;
using I2.Loc;
using DraviBex.ServerClientCommon;
using DraviBex.SharedLogic.Modules;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;

public class RaidPlayWidget : MainMenuUiPlayGameItem
{
    [SerializeField] [Space] private Text _timerText;
    [SerializeField] private Text _takeRewardTxt;
    [SerializeField] [Space] private Text _progressTxt;
    [SerializeField] private Slider _progressSlider;
    [SerializeField] [Space] private Image _lockIcon;
    [SerializeField] private GameObject _rewardIconContainer;
    [Dependency] HQRaidModule _raidModule;

    HQRaid.HQRaidManager _modeManager;
    Button _playBtn;
    WaitForSeconds _secondYield = new WaitForSeconds(1);

    protected override void Awake()
    {
        base.Awake();
        // Awake runs before OnEnable, so the injected module and the manager are in place for the
        // first ShowState.
        ContainerHolder.Container.BuildUp(this);
        _modeManager = FindObjectOfType<HQRaid.HQRaidManager>();
        // Only the locked and default views change this button's interactable flag. The battle and
        // reward views leave it as the previous view set it.
        _playBtn = gameObject.GetComponentSafe<Button>();
    }

    protected override void Start()
    {
        base.Start();
    }

    void OnEnable()
    {
        ShowState();
        // Subscribing here and unsubscribing in OnDisable keeps a disabled tile from redrawing on
        // state changes.
        if(_modeManager != null)
            _modeManager.onRaidStateChanged += ShowState;
    }

    void OnDisable()
    {
        if (_modeManager != null)
            _modeManager.onRaidStateChanged -= ShowState;
    }

    void ShowState()
    {
        // The timer of an earlier battle look stops here; showing the battle state starts a new one.
        StopAllCoroutines();
        switch (_modeManager.raidState)
        {
            case HQRaidManager.RaidState.lowLevel:      ShowLockedState();         break;
            case HQRaidManager.RaidState.newBattle:     ShowDefaultState();        break;
            // StartCoroutine runs UpdateTimer up to its first yield at once, so the timer text is
            // filled before the battle view is drawn. The coroutine repeats until the next
            // ShowState stops it.
            case HQRaidManager.RaidState.progressBattle:    StartCoroutine(UpdateTimer());  ShowBattleState();         break;
            case HQRaidManager.RaidState.reward:        ShowRewardState();         break;
            case HQRaidManager.RaidState.tutorial:      ShowDefaultState();        break;
            case HQRaidManager.RaidState.unknown:       ShowDefaultState();         break;
            default: ShowDefaultState();        break;
        }
    }

    void ShowLockedState()
    {
        _playBtn.interactable = false;
        _lockIcon.gameObject.SetActive(true);
        _takeRewardTxt.gameObject.SetActive(false);
        _rewardIconContainer.gameObject.SetActive(false);
        _timerText.gameObject.SetActive(false);
        _progressTxt.gameObject.SetActive(true);
        _progressSlider.gameObject.SetActive(false);

        // The required level is appended directly after the localized text, with no separator.
        _progressTxt.text = ScriptLocalization.Get("RaidRequiredLevel") + HQRaidData.instance.requiredLevel;
    }

    void ShowDefaultState()
    {
        _playBtn.interactable = true;
        _lockIcon.gameObject.SetActive(false);
        _takeRewardTxt.gameObject.SetActive(false);
        _rewardIconContainer.gameObject.SetActive(false);
        _timerText.gameObject.SetActive(false);
        _progressTxt.gameObject.SetActive(true);
        _progressSlider.gameObject.SetActive(true);

        _progressTxt.text = ScriptLocalization.Get("RaidProgressLvl") + "1";
        _progressSlider.value = 0f;
    }

    void ShowBattleState()
    {
        // Until the module reports a verified short state, the battle view falls back to the
        // default look.
        if (_raidModule.hasVerifiedShortState)
        {
            _takeRewardTxt.gameObject.SetActive(false);
            _rewardIconContainer.gameObject.SetActive(false);
            _progressSlider.gameObject.SetActive(true);
            _progressTxt.gameObject.SetActive(true);
            _timerText.gameObject.SetActive(_modeManager.raidTime.HasValue && _modeManager.raidTime.Value.TotalSeconds > 0);

            var raidLvl = _raidModule.raidLevel;
            // raidLevel counts from zero, so level 0 is shown as 1.
            _progressTxt.text = ScriptLocalization.Get("RaidProgressLvl") + (raidLvl+1);

            // The bar fills as stab HP drops. With wave stabHp 1000, an HP multiplier of 1.5 and
            // 300 HP left, full HP is 1500 and the value is 1 - 300/1500 = 0.8.
            _progressSlider.value = 1f - (_raidModule.raidStabHp.Value / (HQRaidData.instance.GetWaveData(raidLvl).stabHp * HQRaidData.instance.GetHpMult(raidLvl)));
            return;
        }

        ShowDefaultState();
    }

    /// <summary>
    /// The lock icon and the play button are left as the previous view set them.
    /// </summary>
    void ShowRewardState()
    {
        _takeRewardTxt.gameObject.SetActive(true);
        _rewardIconContainer.gameObject.SetActive(true);
        _progressSlider.gameObject.SetActive(false);
        _progressTxt.gameObject.SetActive(false);
        _timerText.gameObject.SetActive(false);
    }

    IEnumerator UpdateTimer()
    {
        for (;;)
        {
            var haveTime = _modeManager.raidTime.HasValue && _modeManager.raidTime.Value.TotalSeconds > 0;
            _timerText.gameObject.SetActive(haveTime);
            if (haveTime)
            {
                // With an hour or more left, days are folded into hours. For example, 1 day 3 h 20
                // min is shown as 27 hours and 20 minutes with hm_short. Under an hour, minutes
                // and seconds use ms_short.
                if(_modeManager.raidTime.Value.Days > 0 || _modeManager.raidTime.Value.Hours > 0)
                {
                    var hours = _modeManager.raidTime.Value.Hours;
                    if (_modeManager.raidTime.Value.Days > 0)
                        hours += _modeManager.raidTime.Value.Days * 24;
                    _timerText.text = string.Format(ScriptLocalization.Get("hm_short"), hours, _modeManager.raidTime.Value.Minutes);
                }
                else
                    _timerText.text = string.Format(ScriptLocalization.Get("ms_short"), _modeManager.raidTime.Value.Minutes, _modeManager.raidTime.Value.Seconds);
            }
            // A single cached WaitForSeconds is reused on every tick.
            yield return _secondYield;
        }
    }


    protected override void Update()
    {
        base.Update();
    }

    public void PlayGame()
    {
        if (_modeManager == null)
        {
            Debug.LogError($"Mode manager is null");
            return;
        }
        // LaunchGame is passed to the manager as a callback instead of being called directly.
        _modeManager.OnPlayPressed(LaunchGame);
    }

    void LaunchGame()
    {
        // Either anti-cheat flag shows a message box and returns before analytics are recorded or
        // the game is started.
        if (AntiCheat.CheatDetected)
        {
            messageBox.ShowMessageBox("CHEAT DETECTED", "CHEAT DETECTION, GAME WILL DISABLE MODE FOREVER", MainMenuUiMessageBoxType.Message, null, null, true);
            return;
        }
        if (AntiCheat._speedHackDetected)
        {
            messageBox.ShowMessageBox("SPEED HACK CHEAT", "SPEED HACK DETECTION, DISABLE YOUR SPEEDHACK FOR PLAY IN MODE", MainMenuUiMessageBoxType.Message, null, null, true);
            return;
        }
        AnalyticsHelpers.CurrentGameMode = GameMode;
        SendAnalyticsBattleStart();
        _panelBehaviour.PlaySelectedGame(this);
    }

}
