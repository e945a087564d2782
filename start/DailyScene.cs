// The main menu's daily rewards and ads: the daily rewards' panel (its days, today's reward, claim, the reward window)
// with its set's DailyRewards kept across scenes; the ads' mediation with the main menu's ad; the free gold button.
using System.Collections.Generic;
using com.lanlerex.dailyrewards;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void DailyRewardsPanel(Transform panel)
    {
        panel.gameObject.AddComponent<DailyRewardsInterface>();
    }

    /// <summary>
    /// Canvas/DailyRewards: Days/Day1..Day7, Today, Claim, Back, Reset (editor only) and the reward window Reward
    /// (Text, Close); the roots DailyRewardsSet and Ads (with its partnership UnityAds); Canvas/MainPanel/FreeGold.
    /// </summary>
    static partial void DailyAndAdsScreens(Transform canvas, List<MainMenuUiPanel> panels)
    {
        var daily = panels.Find(x => x.panelType == MainMenuUiState.UserInterfaceState.DailyRewards).Panel.transform;
        var ui = daily.GetComponent<DailyRewardsInterface>();
        var panel = daily.gameObject.AddComponent<MainMenuUiDialyRewardBehaviour>();
        ui.DayTemplate = Label(Add("Days", daily, typeof(RectTransform)).transform, "Day", "");
        ui.DayTemplate.gameObject.SetActive(false);
        ui.TodayText = Label(daily, "Today", "");
        ui.ClaimButton = MenuButton(daily, "Claim", panel.OnClaimClick);
        MenuButton(daily, "Back", panel.OnBackClick);
        panel.ResetButton = MenuButton(daily, "Reset", panel.OnResetClick);
        var reward = Add("Reward", daily, typeof(RectTransform), typeof(Image)).AddComponent<MainMenuUiPanelReward>();
        ui.RewardWindow = reward.gameObject;
        ui.RewardText = Label(reward.transform, "Text", "");
        MenuButton(reward.transform, "Close", reward.OnClickClose);
        reward.gameObject.SetActive(false);
        Add("DailyRewardsSet", null).AddComponent<DailyRewards>();

        var ads = Add("Ads", null, typeof(AdsMediationBehaviour), typeof(AdsInMainMenuBehaviour));
        Add("UnityAds", ads.transform, typeof(UnityAdsPartnership));

        var gold = Add("FreeGold", panels[0].Panel.transform, typeof(RectTransform), typeof(Image), typeof(Button))
            .AddComponent<MainMenuUiGetGoldButton>();
        gold.Button = gold.GetComponent<Button>();
        gold.Button.onClick.AddListener(gold.TryPlay);
        gold.Text = Label(gold.transform, "Text", "");
        gold.CurrencyIcon = Add("Icon", gold.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        Engine.KeepEmpty(gold, "_effectAnimator");
    }
}
