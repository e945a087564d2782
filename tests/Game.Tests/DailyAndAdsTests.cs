/*
 * Drives the main menu's daily rewards and ads, after three start-up frames, through the start's
 * scene table. Each test checks both the text shown and the balance, locally and in the backend
 * profile. Time for daily rewards is moved on with PassTime, while ad cooldowns are crossed by
 * running frames.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu's daily rewards and ads, through the start's scene table.</summary>
    public class DailyAndAdsTests : GameHost
    {
        public DailyAndAdsTests()
        {
            Run("frames 3");
        }

        [Fact]
        public void TodaysRewardIsClaimedOnceAndTheNextDaysAfterADay()
        {
            Run("click Canvas/MainPanel/DailyRewards", "frames 1");
            Assert.Equal("Today: 500 Soft", Shown("Canvas/DailyRewards/Today"));

            // Claiming twice must pay only once, giving 500 soft rather than 1000.
            Run("click Canvas/DailyRewards/Claim", "frames 1", "click Canvas/DailyRewards/Claim", "frames 1");
            Assert.Equal(500, Balance(CurrencyType.Soft));
            Assert.Equal(500, BackendProfile().Currencies[CurrencyType.Soft]);
            // Once today's reward is taken, a direct claim through the shared logic returns null.
            Assert.Null(DraviBex.SharedLogicClient.SharedLogicCommand.WarplanesCompositeDailyRewardsModule.ClaimRewards("DailyRewards", false));

            // After 23 hours the next reward is still counting down. One more hour completes the
            // day and shows the 1000 reward, which brings the total to 500 + 1000 = 1500.
            PassTime(TimeSpan.FromHours(23));
            Run("frames 2");
            Assert.StartsWith("Next reward in", Shown("Canvas/DailyRewards/Today"));
            PassTime(TimeSpan.FromHours(1));
            Run("frames 2");
            Assert.Equal("Today: 1000 Soft", Shown("Canvas/DailyRewards/Today"));
            Run("click Canvas/DailyRewards/Claim", "frames 1");
            Assert.Equal(1500, Balance(CurrencyType.Soft));
        }

        [Fact]
        public void AnAdGivesGoldOnceInAMessageBoxThenWaitsForItsCooldown()
        {
            // Seventy frames let the ad finish and its reward message box appear.
            Run("click Canvas/PlayerBar/GetGold", "frames 70");
            Assert.Equal("REWARD", Shown("Canvas/MessageBox/Root/Message/Header"));
            Assert.Contains("gold coins", Shown("Canvas/MessageBox/Root/Message/Text"));
            Assert.Equal("2", Shown("Canvas/PlayerBar/_playerGold"));
            // After the ad, no looping sound except the soundtrack may still be playing.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.loop && s.clip != null && s.clip.name != "Soundtrack");
            Run("click Canvas/MessageBox/Root/Message/Ok", "frames 1");
            Assert.False(GameObject.Find("Canvas").transform.Find("MessageBox/Root").gameObject.activeInHierarchy);
            Assert.Equal(2, Balance(CurrencyType.Hard));
            Assert.Equal(2, BackendProfile().Currencies[CurrencyType.Hard]);

            // A second ad during the cooldown pays nothing.
            Run("click Canvas/PlayerBar/GetGold", "frames 3", "click Canvas/MessageBox/Root/Message/Ok");
            Assert.Equal(2, Balance(CurrencyType.Hard));
            // 1860 frames carry past the cooldown, so the next ad pays 2 more and the total
            // becomes 4.
            Run("frames 1860", "click Canvas/PlayerBar/GetGold", "frames 3");
            Assert.Equal(4, Balance(CurrencyType.Hard));
        }

        [Fact]
        public void TheMenuShowsAnAdOnlyAfterItsVisitsAndForcedAdsStopAtTheirCap()
        {
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                Engine.LoadScene("Loduot");
                Run("frames 3");
                // Entering the menu scene shows exactly one ad.
                Assert.Single(log.ToString().Split('\n'), l => l.Contains("[UnityAds] show:"));

                var completed = 0;
                // Seven forced ads run against the cap, and only six of them complete.
                for (var i = 0; i < 7; i++)
                {
                    UnityAdsController.Instance.ShowForceAds(UnityAdsController.Placements.RewardedVideo, () => completed++);
                    Run("frames 2");
                }
                Assert.Equal(6, completed);
            }
            finally
            {
                // The console is restored in finally, so a failed assertion still gives it back.
                Console.SetOut(console);
            }
        }
    }
}
