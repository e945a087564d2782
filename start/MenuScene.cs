// The main menu's part of the scene table (scene "Loduot"): the menu state, one panel per screen, the player bar, the
// message and loading boxes, the play panel with its items, and the battle launcher.
using System.Collections.Generic;
using CaltaTix.Legion.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The daily rewards panel's interface (start/DailyScene.cs).</summary>
    static partial void DailyRewardsPanel(Transform panel);

    /// <summary>The premium menu's packages, special offer and purchases; the daily rewards and ads; the round stats.</summary>
    static partial void PremiumScreens(Transform canvas, List<MainMenuUiPanel> panels);
    static partial void DailyAndAdsScreens(Transform canvas, List<MainMenuUiPanel> panels);
    static partial void RewardScreens(Transform canvas, List<MainMenuUiPanel> panels);

    /// <summary>
    /// The menu's own objects. Every panel is active while the scene loads, so that each one wakes and is found;
    /// the menu state on the last root then shows the main panel alone.
    /// </summary>
    private static void MenuScene()
    {
        var info = Object.FindObjectOfType<BB_PlayerInfo>();
        info._rankIcons = new Sprite[10];
        for (var i = 0; i < info._rankIcons.Length; i++)
        {
            info._rankIcons[i] = Resources.Load<Sprite>("Ranks/Rank" + (i + 1));
        }
        Add("Currency", null, typeof(CurrencyBehaviour));
        Add("Statistics", null, typeof(StatisticTracker));
        Add("LegionState", null, typeof(LegionStateMachine));
        Add("UnityAds", null, typeof(UnityAdsController));
        var levels = Add("Hangar", null, typeof(Hangar)).AddComponent<LevelSystem>();
        levels.LevelList = new List<Level>
        {
            new Level { _levelName = Utilities.TrainingLevelName, _gameModes = new List<GameTypeMode> { GameTypeMode.TUTORIAL } },
            new Level { _levelName = "03_ArmyBattle", _gameModes = new List<GameTypeMode> { GameTypeMode.TUTORIAL } },
            new Level { _levelName = "02_Survival", _gameModes = new List<GameTypeMode> { GameTypeMode.SURVIVAL } }
        };

        var canvas = Add("Canvas", null, typeof(RectTransform)).transform;
        var panels = new List<MainMenuUiPanel>
        {
            Panel(MainPanel(canvas), MainMenuUiState.UserInterfaceState.MainMenu),
            Panel(PlayPanel(canvas), MainMenuUiState.UserInterfaceState.PlayGame),
            Panel(SettingsPanel(canvas), MainMenuUiState.UserInterfaceState.Settings),
            Panel(PlayerInfoPanel(canvas), MainMenuUiState.UserInterfaceState.PlayerInfo),
            Panel(PremiumPanel(canvas), MainMenuUiState.UserInterfaceState.PremiumMenu),
            Panel(Add("DailyRewards", canvas, typeof(RectTransform)), MainMenuUiState.UserInterfaceState.DailyRewards)
        };
        panels[0].isMainPanel = true;
        DailyRewardsPanel(panels[5].Panel.transform);
        PremiumScreens(canvas, panels);
        DailyAndAdsScreens(canvas, panels);
        RewardScreens(canvas, panels);
        OnlineMenu(canvas, panels);
        ServiceObjects(canvas);
        RaidAndSkillScreens(canvas);
        AchievementAndEventScreens(canvas);
        PlayerBar(canvas);
        MessageBox(canvas);
        LoadingBox(canvas);
        RemoteAssetsScene(canvas);
        var fade = Add("ScreenFade", canvas, typeof(RectTransform)).AddComponent<ScreenFade>();
        fade._cover = Add("Cover", fade.transform, typeof(RectTransform)).AddComponent<Image>();

        var menu = Add("MenuUi", null, typeof(MainMenuUiState)).AddComponent<MainMenuUiBehaviour>();
        menu.PanelsList = panels;
    }

    private static MainMenuUiPanel Panel(GameObject panel, MainMenuUiState.UserInterfaceState state)
    {
        return new MainMenuUiPanel { Panel = panel, panelType = state, AdditionPanels = new List<GameObject>() };
    }

    private static Button MenuButton(Transform parent, string name, UnityAction action)
    {
        var button = Add(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        button.onClick.AddListener(action);
        return button;
    }

    private static Text Label(Transform parent, string name, string text)
    {
        var label = Add(name, parent, typeof(RectTransform)).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>The main panel: its screens' buttons, the event button (icon, title), then the hangar.</summary>
    private static GameObject MainPanel(Transform canvas)
    {
        var main = Add("MainPanel", canvas, typeof(RectTransform)).AddComponent<MainMenuUiMainPanelBehaviour>();
        MenuButton(main.transform, "Settings", main.OpenSettings);
        MenuButton(main.transform, "Achievements", main.OpenAchievements);
        MenuButton(main.transform, "DailyTasks", main.OpenDialyTasks);
        MenuButton(main.transform, "DailyRewards", main.OpenDailyBonuses);
        MenuButton(main.transform, "Share", main.OnButtonShare);
        var ingameEvent = MenuButton(main.transform, "Event", main.OpenEventScreen).gameObject;
        Add("Icon", ingameEvent.transform, typeof(RectTransform), typeof(Image));
        Set(main, "_ingameEventButton", ingameEvent);
        Set(main, "_eventShopTitle", Label(ingameEvent.transform, "Title", ""));
        MainPanelHangar(main.transform);
        return main.gameObject;
    }

    /// <summary>The top bar: name, level, rank, experience, currencies with their bank buttons, and the menu's main buttons.</summary>
    private static void PlayerBar(Transform canvas)
    {
        var bar = Add("PlayerBar", canvas, typeof(RectTransform), typeof(MainMenuUiTransfer));
        var player = bar.AddComponent<MainMenuUiPlayerPanelBehaviour>();
        OwnParts(player, typeof(Text), typeof(Image), typeof(Slider));
        var transfer = bar.GetComponent<MainMenuUiTransfer>();
        MenuButton(player._playerGold.transform, "Bank", transfer.OpenGCPacks);
        MenuButton(player._playerMoney.transform, "Bank", transfer.OpenCCPacks);
        MenuButton(bar.transform, "Statistics", player.OpenPlayerStatistic);
        MenuButton(bar.transform, "Premium", player.GotoPremiumMenu);
        MenuButton(bar.transform, "GetGold", player.GetGoldFromAdsPanel).gameObject.AddComponent<MainMenuUIGetGoldFromAdsPanel>();
        player.PlayButton = MenuButton(bar.transform, "Play", player.PlayGame);
    }

    /// <summary>The play panel: live counts, one item a mode (survival shows its record), and back.</summary>
    private static GameObject PlayPanel(Transform canvas)
    {
        var panel = Add("PlayGame", canvas, typeof(RectTransform)).AddComponent<MainMenuUiPlayGamePanelBehaviour>();
        panel._onlineText = Label(panel.transform, "Online", "");
        panel._battlesText = Label(panel.transform, "Battles", "");
        PlayItem(panel.transform, "Training", GameTypeMode.TUTORIAL);
        PlayItem(panel.transform, "Survival", GameTypeMode.SURVIVAL)._recordText = Label(panel.transform.Find("Survival"), "Record", "");
        MenuButton(panel.transform, "Back", panel.ReturnBack);
        return panel.gameObject;
    }

    private static MainMenuUiPlayGameItem PlayItem(Transform panel, string name, GameTypeMode mode)
    {
        var button = Add(name, panel, typeof(RectTransform), typeof(Image), typeof(Button));
        var item = button.AddComponent<MainMenuUiPlayGameItem>();
        item.GameMode = mode;
        button.GetComponent<Button>().onClick.AddListener(item.PlayGame);
        Engine.KeepEmpty(item, "_error", "_recordText");
        return item;
    }

    /// <summary>The settings: the Google Play button with its state, the interface page (languages), and back.</summary>
    private static GameObject SettingsPanel(Transform canvas)
    {
        var settings = Add("Settings", canvas, typeof(RectTransform)).AddComponent<MainMenuUiSettingsBehaviour>();
        var googlePlay = MenuButton(settings.transform, "GooglePlay", settings.GooglePlayLoginNow);
        Set(settings, "_googlePlayLoginButtonText", Label(googlePlay.transform, "Label", ""));
        LanguagePage(settings.transform);
        MenuButton(settings.transform, "Privacy", canvas.Find("MainPanel").GetComponent<MainMenuUiMainPanelBehaviour>().PrivacyPolice);
        MenuButton(settings.transform, "Back", settings.ReturnBack);
        return settings.gameObject;
    }

    /// <summary>The language page: one item a language of the term table under the page's grid, each a button with its selection mark.</summary>
    private static void LanguagePage(Transform parent)
    {
        var page = Add("InterfacePage", parent, typeof(RectTransform));
        var grid = Add("Languages", page.transform, typeof(RectTransform));
        foreach (var language in new[] { "English", "Russian" })
        {
            var item = Add(language, grid.transform, typeof(RectTransform), typeof(Button));
            var selection = Add("Selection", item.transform, typeof(RectTransform), typeof(Image));
            var languageItem = item.AddComponent<UiLanguageItem>();
            languageItem._language = language;
            languageItem._selection = selection.GetComponent<Image>();
            item.GetComponent<Button>().onClick.AddListener(languageItem.ClickSelection);
        }
        page.AddComponent<InterfacePage>()._gridTransform = (RectTransform)grid.transform;
    }

    /// <summary>The player's info: statistics and achievements tabs, and back.</summary>
    private static GameObject PlayerInfoPanel(Transform canvas)
    {
        var info = Add("PlayerInfo", canvas, typeof(RectTransform)).AddComponent<MainMenuUiPlayerInfoPanelBehaviour>();
        info._tabsController = TabPages(info.transform, "Statistics", "Achievements");
        MenuButton(info.transform, "Back", info.ReturnBack);
        return info.gameObject;
    }

    /// <summary>The premium menu: gold packs, coin packs and subscriptions tabs (the bank's order), and back.</summary>
    private static GameObject PremiumPanel(Transform canvas)
    {
        var premium = Add("PremiumMenu", canvas, typeof(RectTransform)).AddComponent<MainMenuUiPremiumMenuBehaviour>();
        TabPages(premium.transform, "GCPacks", "CCPacks", "Subscriptions");
        MenuButton(premium.transform, "Back", premium.ReturnBack);
        return premium.gameObject;
    }

    /// <summary>Tabs over pages: one toggle a page in the same sibling order, and the TabPanel on the owner.</summary>
    private static CustomTabs TabPages(Transform owner, params string[] names)
    {
        var tabs = Add("Tabs", owner, typeof(RectTransform), typeof(ToggleGroup));
        var pages = Add("Pages", owner, typeof(RectTransform));
        var customTabs = tabs.AddComponent<CustomTabs>();
        customTabs._customTabs = new List<CustomTab>();
        customTabs._toogleGroup = tabs.GetComponent<ToggleGroup>();
        foreach (var name in names)
        {
            var tab = Add(name, tabs.transform, typeof(RectTransform), typeof(Image));
            var toggle = tab.AddComponent<Toggle>();
            toggle.group = tabs.GetComponent<ToggleGroup>();
            var customTab = tab.AddComponent<CustomTab>();
            customTab._background = tab.GetComponent<Image>();
            customTab._text = Label(tab.transform, "Label", name);
            customTabs._customTabs.Add(customTab);
            Add(name, pages.transform, typeof(RectTransform));
        }
        var panel = owner.gameObject.AddComponent<TabPanel>();
        panel._pagesContainer = pages;
        panel._toggleGroup = tabs.GetComponent<ToggleGroup>();
        return customTabs;
    }

    /// <summary>The message box: one window of type Message (header, text, OK and close), with its opening and accept sounds.</summary>
    private static void MessageBox(Transform canvas)
    {
        var box = Add("MessageBox", canvas, typeof(RectTransform)).AddComponent<MainMenuUiMessageBox>();
        box.MessageBoxRoot = Add("Root", box.transform, typeof(RectTransform), typeof(Image));
        box._showSound = new AudioClip { name = "MessageBoxShow", length = 0.5f };
        var window = Add("Message", box.MessageBoxRoot.transform, typeof(RectTransform)).AddComponent<MainMenuUiMessageBoxWindow>();
        window.MessageWindowType = MainMenuUiMessageBoxType.Message;
        window.HeaderText = Label(window.transform, "Header", "");
        window.MessageText = Label(window.transform, "Text", "");
        window.MessageText.gameObject.AddComponent<UiTypewriteEffect>().PlayOnStart = false;
        window._acceptSound = new AudioClip { name = "MessageBoxAccept", length = 0.5f };
        MenuButton(window.transform, "Ok", window.OnCallOkay);
        window._exitButton = MenuButton(window.transform, "Close", window.OnCallClose);
        box.MessageBoxesList = new List<MainMenuUiMessageBoxWindow> { window };
    }

    /// <summary>The loading box: hidden until a battle loads; a header, a spinner and a tip.</summary>
    private static void LoadingBox(Transform canvas)
    {
        var box = Add("LoadingBox", canvas, typeof(RectTransform)).AddComponent<MainMenuUiLoadingBoxBehaviour>();
        box._loadingPanelRoot = Add("Panel", box.transform, typeof(RectTransform), typeof(Image));
        box._loadingHeaderText = Label(box._loadingPanelRoot.transform, "Header", "LOADING");
        box._loadingEffect = Add("Spinner", box._loadingPanelRoot.transform, typeof(RectTransform), typeof(Image)).AddComponent<bl_LoadingEffect>();
        Set(box, "_messageBox", Label(box._loadingPanelRoot.transform, "Tip", ""));
        box._loadingPanelRoot.SetActive(false);
    }
}
