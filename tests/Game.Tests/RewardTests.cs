/*
 * Plays one training battle through the game host and checks the rewards at each stage. A kill
 * pays at once, and leaving brings the game back to the Loduot scene. There the round stats are
 * polled frame by frame to collect each pop-up in the order it appears, before the doubling button
 * is pressed. The local balance, the backend profile and the shown texts are compared after each
 * step. A final reload of Loduot checks that the round stats do not come back.
 */
using System.Collections.Generic;
using UnityDI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A battle's rewards: a kill in the training level pays (coins, experience, event currency), leaving through the HUD's exit box returns to the menu, whose
    /// round stats show the earnings with each new level and unlocked item in turn; an ad doubles the coins and event currency once.
    /// </summary>
    public class RewardTests : GameHost
    {
        private const string Stats = "Canvas/RoundStats/";

        /// <summary>
        /// Uses transform.Find from the Canvas because GameObject.Find returns only active objects,
        /// and RoundStats may be inactive.
        /// </summary>
        private static bool RoundStatsShown() => GameObject.Find("Canvas").transform.Find("RoundStats").gameObject.activeSelf;

        [Fact]
        public void AKillsRewardReachesTheRoundStatsAfterLeavingAndAnAdDoublesItOnce()
        {
            // Resolves the shared config from the DI container and disables the in-game event
            // before the battle is entered.
            ContainerHolder.Container.Resolve<ModernWarplanes.WarplanesConfig>().ForceDisableIngameEvent = true;
            // Experience starts at 1400, and the backend holds 1600 after the kill, so the kill is
            // worth 200; that gain brings the "New level 3" pop-up.
            GiveCurrency(CurrencyType.Exp, 1400);
            Run("frames 3", "click Canvas/PlayerBar/Play");
            ClickTraining();
            Run("frames 60");
            // A damage of 1e6 is far above any health, so one call kills the enemy; the weapon
            // name travels with the damage.
            GameObject.Find("Enemy").GetComponent<FireableObjects>().AddDamage(new FireableObjects.DamageOptions { dmg = 1e6f, weaponName = "M61" });
            Run("frames 2");
            Assert.Equal(150, Balance(CurrencyType.Soft));
            Assert.Equal(20, Balance(CurrencyType.Event));

            Run("key Escape", "click Hud/ExitBox/Box/Accept", "frames 120");
            Assert.Equal("Loduot", SceneManager.GetActiveScene().name);
            var messages = new List<string>();
            var window = GameObject.Find("Canvas").transform.Find("RoundStats/ItemReach/Window");
            // Polls 250 single frames and records each distinct title-plus-description of the
            // ItemReach window. A window that stays up for many frames is counted once, and the
            // list keeps the order of first appearance.
            for (var i = 0; i < 250; i++)
            {
                Run("frames 1");
                var message = window.gameObject.activeSelf ? Shown(Stats + "ItemReach/Window/Title") + " " + Shown(Stats + "ItemReach/Window/Description") : null;
                if (message != null && !messages.Contains(message))
                {
                    messages.Add(message);
                }
            }
            Assert.Equal(new[] { "New level 3", "Item unlocked Desert" }, messages);
            Assert.True(RoundStatsShown());
            Assert.Equal("150", Shown(Stats + "Regular/Coins/Value"));
            Assert.Equal("3", Shown(Stats + "Level/_levelText"));
            Assert.Equal(150, Balance(CurrencyType.Soft));
            Assert.Equal(1600, BackendProfile().Currencies[CurrencyType.Exp]);

            // Doubling turns 150 coins into 300 and 20 event currency into 40 in the backend copy.
            Run("click " + Stats + "DoubleAward/Double", "frames 3");
            Assert.Equal(300, Balance(CurrencyType.Soft));
            Assert.Equal(300, BackendProfile().Currencies[CurrencyType.Soft]);
            Assert.Equal(40, BackendProfile().Currencies[CurrencyType.Event]);
            // Calling the ad reward directly a second time must not double again, so the balance
            // stays 300.
            DraviBex.SharedLogicClient.SharedLogicCommand.RewardModule.GiveAdDoubleReward();
            Assert.Equal(300, Balance(CurrencyType.Soft));

            Run("click " + Stats + "DoubleAward/Result/Close", "frames 3");
            Engine.LoadScene("Loduot");
            Run("frames 150");
            Assert.False(RoundStatsShown());
        }
    }
}
