/*
 * Drives the game through GameHost's scripted frames and clicks to check the achievements page. A
 * recorded flight statistic shows up as a percentage for each achievement, and claiming a reached
 * one credits its reward to the local balance and to the backend profile. Each reward is paid only
 * for a reached achievement and only once, whether it is claimed through the page, through
 * AchievementSystem or through the shared logic module.
 */
using DraviBex.SharedLogicClient;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player info's achievements page: progress from the statistics, a reached one claimed once.</summary>
    public class AchievementTests : GameHost
    {
        private const string Page = "Canvas/PlayerInfo/Pages/Achievements/";
        private const string List = Page + "List/Content/";

        [Fact]
        public void ThePageShowsEachProgressAndAReachedAchievementsRewardIsClaimedIntoTheProfile()
        {
            // One made flight shows first_flight at 100% and veteran at 10%, so first_flight is
            // the one whose reward can be claimed.
            StatisticTracker.Instance.AddStatisticValue(StatisticTracker.Instance.madeFlightsKey, 1);
            Run("frames 3", "click Canvas/MainPanel/Achievements", "frames 2");
            Assert.Equal("100%", Shown(List + "first_flight/Progress"));
            Assert.Equal("10%", Shown(List + "veteran/Progress"));
            Assert.Equal("<color=green>Completed</color>", Shown(Page + "Status"));
            Assert.Equal("1000", Shown(Page + "RewardSoft"));

            Run("click " + List + "first_flight/Claim", "frames 1");
            Assert.Equal(1000, Balance(CurrencyType.Soft));
            Assert.Equal(1000, BackendProfile().Currencies[CurrencyType.Soft]);
            // GameObject.Find only finds active objects, so the hidden Claim button is reached
            // from the active Canvas through the transform hierarchy instead.
            Assert.False(GameObject.Find("Canvas").transform.Find("PlayerInfo/Pages/Achievements/List/Content/first_flight/Claim").gameObject.activeSelf);
        }

        [Fact]
        public void AnAchievementNotReachedGivesNothingAndTheRulesGiveEachRewardOnce()
        {
            Run("frames 3");
            var system = Object.FindObjectOfType<AchievementSystem>();
            // With no flights recorded, veteran is not reached, so this claim must leave the soft
            // balance at 0.
            system.Claim(system.GetAchievementDictionary()["veteran"]);
            Assert.Equal(0, Balance(CurrencyType.Soft));

            // Registering veteran twice must pay once: the totals below are a single reward of
            // 5000 soft and 10 hard, both in the balance and in the backend profile.
            SharedLogicCommand.AchievementModule.RegisterAchievement("veteran");
            SharedLogicCommand.AchievementModule.RegisterAchievement("veteran");
            Assert.Equal(5000, Balance(CurrencyType.Soft));
            Assert.Equal(10, Balance(CurrencyType.Hard));
            Assert.Equal(5000, BackendProfile().Currencies[CurrencyType.Soft]);
            Assert.Equal(10, BackendProfile().Currencies[CurrencyType.Hard]);
        }
    }
}
