using UnityDI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A battle's rewards: a kill in the training level pays, leaving through the HUD's exit box returns to the menu, whose
    /// round stats show the earnings with the level-up; an ad doubles the coins once.
    /// </summary>
    public class RewardTests : GameHost
    {
        private const string Stats = "Canvas/RoundStats/";

        private static bool RoundStatsShown() => GameObject.Find("Canvas").transform.Find("RoundStats").gameObject.activeSelf;

        [Fact]
        public void AKillsRewardReachesTheRoundStatsAfterLeavingAndAnAdDoublesItOnce()
        {
            ContainerHolder.Container.Resolve<ModernWarplanes.WarplanesConfig>().ForceDisableIngameEvent = true;
            GiveCurrency(CurrencyType.Exp, 400);
            Run("frames 3", "click Canvas/PlayerBar/Play");
            ClickTraining();
            Run("frames 60");
            GameObject.Find("Enemy").GetComponent<FireableObjects>().AddDamage(new FireableObjects.DamageOptions { dmg = 1e6f, weaponName = "M61" });
            Run("frames 2");
            Assert.Equal(150, Balance(CurrencyType.Soft));

            Run("key Escape", "click Hud/ExitBox/Box/Accept", "frames 120");
            Assert.Equal("Loduot", SceneManager.GetActiveScene().name);
            Run("frames 150");
            Assert.True(RoundStatsShown());
            Assert.Equal("150", Shown(Stats + "Regular/Coins/Value"));
            Assert.Equal("2", Shown(Stats + "Level/_levelText"));
            Assert.Equal(150, Balance(CurrencyType.Soft));
            Assert.Equal(600, BackendProfile().Currencies[CurrencyType.Exp]);

            Run("click " + Stats + "DoubleAward/Double", "frames 3");
            Assert.Equal(300, Balance(CurrencyType.Soft));
            Assert.Equal(300, BackendProfile().Currencies[CurrencyType.Soft]);
            DraviBex.SharedLogicClient.SharedLogicCommand.RewardModule.GiveAdDoubleReward();
            Assert.Equal(300, Balance(CurrencyType.Soft));

            Run("click " + Stats + "DoubleAward/Result/Close", "frames 3");
            Engine.LoadScene("Loduot");
            Run("frames 150");
            Assert.False(RoundStatsShown());
        }
    }
}
