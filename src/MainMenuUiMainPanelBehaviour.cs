/*
 * Runs the main-menu panel: it links the menu buttons to other screens and keeps the item area in
 * step with the selected offer. Dependencies come from the DI container and from scene lookups in
 * Awake. While enabled, the panel listens for offer and upgrade-state changes and checks once a
 * second whether an in-game event is active. OnOfferChanged sets the owned-item group, the upgrade
 * button and the buy buttons. For real-money offers it shows the store price, and
 * SetRealButtonEnabled waits for the purchaser to initialize before BoughtItemChecking checks for
 * an existing purchase.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DraviBex.PremiumShop;

public class MainMenuUiMainPanelBehaviour : MainMenuUiPanelBase
{
    /// <summary>
    /// Set by BuildUp in Awake, not through the inspector.
    /// </summary>
    [UnityDI.Dependency]
    private Purchaser _purchaser;

    [SerializeField] private GameObject ChatAlertIcon = null;

    MainMenuUiPlayerInfoPanelBehaviour _playerPanel;
    public RectTransform buyRealButton, haveItemGroup, notHaveItemGroup;
    [SerializeField] BuyUpgradeMenuButton _upgradeBtn;

    [SerializeField] GameObject _ingameEventButton;
    [SerializeField] Text _eventShopTitle;

    private MainMenuUiState _uiStateBehaviour;
    private LegionStateMachine _stateMachine;
    private MainMenuUiItemSelector _itemSelector;
    private MainMenuUiShopBehaviour _shopBehaviour;
    private MainMenuUIChatWindow _chatWindow;
    private com.lanlerex.dailyrewards.DailyRewardsInterface _dailyRewardsInterface;
    private HQRaid.HQRaidManager _hqRaid;
    [SerializeField] Text _iapText;
    [UnityDI.Dependency]
    private ModernWarplanes.IngameEventController _ingameEventController;

    private void Awake()
    {
        // Must run before anything reads _purchaser or _ingameEventController.
        UnityDI.ContainerHolder.Container.BuildUp(this);

        _playerPanel = FindObjectOfType<MainMenuUiPlayerInfoPanelBehaviour>();
        _chatWindow = FindObjectOfType<MainMenuUIChatWindow>();
        // Of all daily-reward interfaces in the scene, only the one of type "DailyRewards" is
        // used; if none exists this field is null.
        _dailyRewardsInterface = FindObjectsOfType<com.lanlerex.dailyrewards.DailyRewardsInterface>().FirstOrDefault(x => x.DailyRewardsType == "DailyRewards");
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
        _stateMachine = FindObjectOfType<LegionStateMachine>();
        _itemSelector = SafeGetComponent.GetComponentSafe<MainMenuUiItemSelector>(gameObject);
        _shopBehaviour = FindObjectOfType<MainMenuUiShopBehaviour>();
        _hqRaid = FindObjectOfType<HQRaid.HQRaidManager>();

        // Added in Awake and removed in OnDestroy, so the event title follows language changes
        // even while the panel is disabled.
        LocalizationManager.OnLanguageChanged += UpdateEventWidgetName;
    }

    private void OnEnable()
    {
        // Checked after this frame's Start calls, so the message box has set itself up first.
        Invoke(nameof(CheckStateMessages), 0f);

        MainMenuUiItemSelector.OfferChanged += OnOfferChanged;
        // Both events lead to OnOfferChanged, so an upgrade starting or ending refreshes the
        // buttons just as a new selection does. OnDisable removes both, which keeps re-enabling
        // from adding duplicates.
        ModernWarplanes.Upgrades.UpgradesController.instance.onStateChanged += OnOfferChanged;

        StartCoroutine(CheckIfIngameEventStarted());
    }

    private void OnDisable()
    {
        MainMenuUiItemSelector.OfferChanged -= OnOfferChanged;
        ModernWarplanes.Upgrades.UpgradesController.instance.onStateChanged -= OnOfferChanged;
    }

    private void OnDestroy()
    {
        LocalizationManager.OnLanguageChanged -= UpdateEventWidgetName;
    }

    private void CheckStateMessages()
    {
        if(_stateMachine == null)
        {
            return;
        }

        // The inactivity-kick message is shown once and then removed from the state machine, so it
        // does not appear again the next time the panel is enabled.
        LegionStateMessage messageKickedByTimeout = _stateMachine.HasMessageOnCurrentState(LegionStateMessageType.KICKED_BY_ACTION_TIME_OUT);
        if( messageKickedByTimeout != null )
        {
            MainMenuUiMessageBox msg = FindObjectOfType<MainMenuUiMessageBox>();
            msg.ShowMessageBox("Превышен лимит ожидания действий", "Вы автоматически завершаете бой из-за отсутствия каких-либо действий с вашей стороны", MainMenuUiMessageBoxType.Message, null, null, false);
            _stateMachine.DestroyMessage(messageKickedByTimeout);
        }
    }

    private void OnOfferChanged()
    {
        if(_itemSelector != null)
        {
            bool haveSelectedItem = _itemSelector.HaveSelectedItem;
            haveItemGroup.gameObject.SetActive(haveSelectedItem);
            
            if (haveSelectedItem)
            {
                string id = null;
                if (_itemSelector != null && _itemSelector.SelectedItem != null)
                {
                    BB_Item item = SafeGetComponent.GetComponentSafe<BB_Item>(_itemSelector.SelectedItem);
                    if (item != null)
                    {
                        id = item.itemId;
                    }
                }
                
                // id stays null when the selected item has no BB_Item, and HaveUpgrade then gets
                // null.
                if (ModernWarplanes.Upgrades.UpgradesController.instance.HaveUpgrade(id))
                {
                    _upgradeBtn.gameObject.SetActive(true);
                    // The speed-up caption with its countdown is used only for the item being
                    // upgraded now; any other upgradable item gets the plain caption with no
                    // timer.
                    if (ModernWarplanes.Upgrades.UpgradesController.instance.state == ModernWarplanes.Upgrades.UpgradesController.State.Upgrading
                        && id == ModernWarplanes.Upgrades.UpgradesController.instance.currentUpgradeId)
                    {
                        _upgradeBtn.Initialize("upgrade_speedup");
                    }
                    else
                    {
                        _upgradeBtn.Initialize("upgrade", false);
                    }
                }
                else
                {
                    _upgradeBtn.gameObject.SetActive(false);
                }
            }

            // Stops the previous SetRealButtonEnabled run, so an older wait for the purchaser
            // can't later show the button or check an outdated selection.
            if (routine != null)
            {
                StopCoroutine(routine);
            }

            if (haveSelectedItem == true)
            {
                _shopBehaviour.HideRequairedLevel();
            }

            // Real-money offers show the store price for the selected item's package id. The
            // real-money buy button takes the place of the not-owned group and shows only when the
            // item isn't owned yet.
            if (_itemSelector.Offer._costType == ItemCostType.RealMoney)
            {
                _iapText.text = _purchaser.GetPriceString(SafeGetComponent.GetComponentSafe<BB_Item>(_itemSelector.SelectedItem).packageId);
                notHaveItemGroup.gameObject.SetActive(false);
                
                routine = StartCoroutine(SetRealButtonEnabled(haveSelectedItem == false));

                _shopBehaviour.HideRequairedLevel();
            }
            else
            {
                // For other cost types the not-owned group shows when the item isn't owned, and
                // the real-money button is hidden.
                notHaveItemGroup.gameObject.SetActive(haveSelectedItem == false);
                routine = StartCoroutine(SetRealButtonEnabled(false));
            }
        }
    }

    /// <summary>
    /// Holds the latest SetRealButtonEnabled run so that OnOfferChanged can stop it.
    /// </summary>
    Coroutine routine;
    private IEnumerator SetRealButtonEnabled(bool isEnabled)
    {
        buyRealButton.gameObject.SetActive(isEnabled);
        if (isEnabled)
        {
            // Checks every five seconds until the purchaser is initialized, since Check reads its
            // product list.
            while (_purchaser.IsInitialized() == false)
            {
                yield return new WaitForSeconds(5);
            }

            // BoughtItemChecking is looked for on the button's first child; if it isn't there, no
            // purchase check runs.
            BoughtItemChecking check = SafeGetComponent.GetComponentSafe<BoughtItemChecking>(buyRealButton.transform.GetChild(0));
            if (check != null)
            {
                check.Check();
            }
        }
        yield return null;
    }

    public void OnButtonShare()
    {
        SocialNetworkShare.GrabScreenshotAndShare("Title");
    }

    public void OpenDialyTasks()
    {
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.PlayerInfo, true);
    }

    public void OpenEventScreen()
    {
        _ingameEventController.TryShowEvent(false);
    }

	public void OpenSettings()
	{
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.Settings, true);
	}

	public void OpenAchievements()
	{
		_uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.PlayerInfo, true);
		_playerPanel.OpenAchievements();
	}

    public void OpenPlayerStatistics()
    {
		_uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.PlayerInfo, true);
        _playerPanel.OpenStatistics();
    }

    public void ToggleChat()
    {
        _chatWindow.ToogleMenu();
    }

    public void OpenDailyBonuses()
    {
        _dailyRewardsInterface.OpenDialyPanel();
    }

    public void PrivacyPolice()
    {
        OpenPrivacyPolicy();
    }

    public static void OpenPrivacyPolicy()
    {
        string URL = Application.systemLanguage == SystemLanguage.Russian ? "http://studio.example/privacy-policy" : "http://studio.example/privacy-policy";
        Application.OpenURL(URL);
    }

    public void SetChatAlertVisible(bool visible)
    {
        ChatAlertIcon.SetActive(visible);
    }

    public void OnRaidStorePressed()
    {
        if (_hqRaid != null)
        {
            _hqRaid.ShowStore();
        }
    }

    IEnumerator CheckIfIngameEventStarted()
    {
        while (true)
        {
            // The button is changed only when the event state differs from its visibility, so the
            // icon and title are set once, each time an event becomes active.
            bool isEventActive = _ingameEventController.IsEventActive();
            if (_ingameEventButton.activeSelf != isEventActive)
            {
                _ingameEventButton.SetActive(isEventActive);
                if (isEventActive && _ingameEventButton.transform.childCount > 0)
                {
                    // The event's shop icon goes on the Image of the button's first child, if it
                    // has one.
                    Image image = _ingameEventButton.transform.GetChild(0).GetComponent<Image>();
                    if (image != null)
                    {
                        image.sprite = _ingameEventController.eventShopIcon;
                    }

                    UpdateEventWidgetName();
                }
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    void UpdateEventWidgetName()
    {
        if (_eventShopTitle != null)
        {
            // Called both on activation and on language change, so the short caption follows the
            // current language.
            _eventShopTitle.text = ScriptLocalization.Get(_ingameEventController.eventCaptionShortKey);
        }
    }
}
