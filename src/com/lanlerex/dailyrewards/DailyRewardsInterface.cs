using System;
using System.Collections.Generic;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogic;
using DraviBex.SharedLogicClient;
using I2.Loc;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;

namespace com.lanlerex.dailyrewards
{
    /// <summary>
    /// The menu's side of one set of daily rewards (DailyRewardsType names the set, as DailyRewards.DailyRewardType does):
    /// opens its panel, the menu state of the same name; lists the set's days, shows today's reward or the time left
    /// until the next, claims it through the set's DailyRewards and shows what it gave in the reward window.
    /// </summary>
    public class DailyRewardsInterface : MonoBehaviour
    {
        public string DailyRewardsType = "DailyRewards";

        /// <summary>
        /// One day's line (inactive): a copy of it per day is made beside it, named Day1, Day2, ...
        /// </summary>
        public Text DayTemplate;
        public Text TodayText;
        public Button ClaimButton;
        public GameObject RewardWindow;
        public Text RewardText;

        [Dependency] private Definitions _definitions;
        [Dependency] private ITimeProvider _time;
        private readonly List<Text> _days = new List<Text>();

        /// <summary>
        /// The day that can be claimed, 0 until the next is due. DailyRewards refreshes its own day only when it wakes
        /// (once a game) and when it claims, so the screen refreshes the set when the next day is due.
        /// </summary>
        private int _day;

        private DailyRewards Rewards
        {
            get { return DailyRewards.DailyRewardsInstances[DailyRewardsType]; }
        }

        private void Awake()
        {
            ContainerHolder.Container.BuildUp(this);
            for (var i = 1; i <= _definitions.dailyRewardsData[DailyRewardsType].Count; i++)
            {
                var day = Instantiate(DayTemplate, DayTemplate.transform.parent);
                day.name = "Day" + i;
                day.gameObject.SetActive(true);
                _days.Add(day);
            }
        }

        private void Start()
        {
            Rewards.onClaimPrize = OnClaimPrize;
            Rewards.onPrizeAlreadyClaimed = day => _day = 0;
        }

        private void Update()
        {
            var next = Rewards.LastRewardTime.AddDays(1) - _time.Now;
            if (_day == 0 && next <= TimeSpan.Zero)
            {
                _day = SharedLogicCommand.WarplanesCompositeDailyRewardsModule.Refresh(DailyRewardsType);
            }
            for (var i = 0; i < _days.Count; i++)
            {
                var state = i + 1 == _day ? "DailyToday" : i < Rewards.LastReward ? "DailyClaimed" : null;
                _days[i].text = string.Format(ScriptLocalization.Get("DailyDay"), i + 1) + " " + RewardLine(i + 1)
                    + (state == null ? "" : " - " + ScriptLocalization.Get(state));
            }
            TodayText.text = _day > 0
                ? ScriptLocalization.Get("DailyToday") + ": " + RewardLine(_day)
                : ScriptLocalization.Get("DailyNext") + " " + next.ToString(@"hh\:mm\:ss");
            ClaimButton.interactable = _day > 0;
        }

        private string RewardLine(int day)
        {
            var reward = _definitions.dailyRewardsData[DailyRewardsType][day - 1];
            return reward.Amount + " " + reward.Type;
        }

        public void OpenDialyPanel()
        {
            FindObjectOfType<MainMenuUiState>().ChangeState(DailyRewardsType == "DailyRewards"
                ? MainMenuUiState.UserInterfaceState.DailyRewards
                : MainMenuUiState.UserInterfaceState.DailyRewardsPremium, true);
        }

        public void OnClaimClick()
        {
            if (_day > 0)
            {
                Rewards.ClaimPrize();
            }
        }

        /// <summary>
        /// Raised by DailyRewards as the claim goes: the window shows the reward of the screen's day.
        /// </summary>
        private void OnClaimPrize(int day)
        {
            RewardText.text = ScriptLocalization.Get("You got") + " " + RewardLine(_day);
            RewardWindow.SetActive(true);
        }

        public void OnCloseRewardsClick()
        {
            RewardWindow.SetActive(false);
        }

        public void CloseDialy()
        {
            FindObjectOfType<MainMenuUiState>().ChangeState(MainMenuUiState.UserInterfaceState.MainMenu, true);
        }

        public void OnResetClick()
        {
            SharedLogicCommand.WarplanesCompositeDailyRewardsModule.ResetRewards(DailyRewardsType);
            _day = 0;
        }
    }
}
