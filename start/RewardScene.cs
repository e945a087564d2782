// The main menu's round stats: the last battle's rewards (a strip of reward items, coins of the regular and the premium
// tier, experience with the level widgets), the ad's double award, and the checker that opens them when the menu comes
// back; and the battle's reward tracker, kept across loads on the loadout object. The round stats' ItemReach window
// shows each new level and unlocked item in turn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void RewardScreens(Transform canvas, List<MainMenuUiPanel> panels)
    {
        // The first menu's loadout object is kept; the tracker reads the currencies from its own object in battle.
        if (RewardTracker.instance == null)
        {
            var lodout = Object.FindObjectOfType<BB_LodoutData>().gameObject;
            lodout.AddComponent<CurrencyBehaviour>();
            lodout.AddComponent<RewardTracker>();
        }

        var stats = Add("RoundStats", canvas, typeof(RectTransform)).AddComponent<MainMenuUiRewardCalculatorBehaviour>();
        var root = stats.transform;
        Set(stats, "_regularRewards", RewardTier(root, "Regular", stats._currencyViews = new List<CurrencyUiView>()));
        Set(stats, "_premiumRewards", RewardTier(root, "Premium", stats._currencyViewsPremium = new List<CurrencyUiView>()));
        Set(stats, "_buyPremiumButton", MenuButton(root, "BuyPremium", stats.GotoPremiumMenu).gameObject);

        var scroll = Add("Scroll", root, typeof(RectTransform)).AddComponent<ScrollRect>();
        Set(stats, "_scrollRect", scroll);
        stats._panel = stats._scrollRectTransform = (RectTransform)Add("Content", scroll.transform, typeof(RectTransform)).transform;
        stats._center = (RectTransform)Add("Center", scroll.transform, typeof(RectTransform)).transform;
        var item = Add("Item", stats._panel, typeof(RectTransform), typeof(LayoutElement)).AddComponent<MainMenuUiRewardItem>();
        item.GetComponent<LayoutElement>().preferredWidth = 200f;
        OwnParts(item, typeof(Image), typeof(Text), typeof(Animator), typeof(CanvasGroup));
        item.gameObject.SetActive(false);
        stats._rewardItemReference = item;

        stats._expiriencesSlider = Add("Experience", root, typeof(RectTransform)).AddComponent<Slider>();
        stats._expirincesEarnedSlider = Add("EarnedExperience", root, typeof(RectTransform)).AddComponent<Slider>();
        stats._earnedExpiriencesText = Label(root, "EarnedText", "");
        stats._LevelWidgets = new List<MainMenuUiRewardLevelWidget> { LevelWidget(root, "Level"), LevelWidget(root, "NextLevel") };
        stats._levelReacHSound = new AudioClip { name = "LevelReached", length = 1f };
        Engine.KeepEmpty(stats, "_premiumIcon");
        stats._itemReachWindow = Add("ItemReach", root, typeof(RectTransform)).AddComponent<MainMenuUiRewardItemReachWindow>();
        var reach = Add("Window", stats._itemReachWindow.transform, typeof(RectTransform));
        stats._itemReachWindow._windowRectTransform = (RectTransform)reach.transform;
        stats._itemReachWindow._titleText = Label(reach.transform, "Title", "");
        stats._itemReachWindow._descriptionText = Label(reach.transform, "Description", "");
        stats._itemReachWindow._icon = Add("Icon", reach.transform, typeof(RectTransform)).AddComponent<Image>();
        reach.SetActive(false);
        MenuButton(root, "Close", stats.Close);

        var window = Add("DoubleAward", root, typeof(RectTransform)).AddComponent<MainMenuUiDoubleAwardWindow>();
        window._doubleButton = MenuButton(window.transform, "Double", window.OnCallDoubleAward);
        window._doubleHighlight = Add("Highlight", window._doubleButton.transform, typeof(RectTransform)).AddComponent<Image>();
        var result = Add("Result", window.transform, typeof(RectTransform));
        window._doubleRewardRectTransform = (RectTransform)result.transform;
        window._doubleRewardCalculationText = Label(result.transform, "Text", "");
        MenuButton(result.transform, "Close", window.OnClickClose);
        result.SetActive(false);

        panels.Add(Panel(stats.gameObject, MainMenuUiState.UserInterfaceState.RoundStats));
        canvas.gameObject.AddComponent<MainMenuUiRewardsChecker>()._roundStatsRectTransform = (RectTransform)root;
    }

    /// <summary>One tier of the round's currencies: a slot for coins and one for the event's currency (one of them shows).</summary>
    private static CanvasGroup RewardTier(Transform parent, string name, List<CurrencyUiView> views)
    {
        var tier = Add(name, parent, typeof(RectTransform), typeof(CanvasGroup));
        foreach (var slot in new[] { "Coins", "Event" })
        {
            var view = Add("Value", Add(slot, tier.transform, typeof(RectTransform)).transform, typeof(RectTransform)).AddComponent<CurrencyUiView>();
            view.Type = slot == "Coins" ? CurrencyType.COIN : CurrencyType.EVENT;
            view._valueText = view.gameObject.AddComponent<Text>();
            views.Add(view);
        }
        return tier.GetComponent<CanvasGroup>();
    }

    private static MainMenuUiRewardLevelWidget LevelWidget(Transform parent, string name)
    {
        var widget = Add(name, parent, typeof(RectTransform)).AddComponent<MainMenuUiRewardLevelWidget>();
        OwnParts(widget, typeof(Image), typeof(Text));
        return widget;
    }
}
