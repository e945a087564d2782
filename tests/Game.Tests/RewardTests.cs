using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A battle's rewards: earned by a kill, shown on the round stats when the menu comes back, doubled by an ad.</summary>
    public class RewardTests : GameHost
    {
        private const string Stats = "Canvas/RoundStats/";

        [Fact]
        public void AKillsRewardIsPaidOnceShownWithTheLevelUpAndDoubledOnceByAnAd()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play", "click Canvas/PlayGame/Training", "frames 60");
            var enemy = GameObject.Find("Enemy").GetComponent<VehShip>();
            for (var i = 0; i < 10 && !enemy.Vehicle_GetDeathStatus(); i++)
            {
                Run("touch 1100 100", "frames 60", "release", "frames 10");
            }
            Assert.Equal(250, Balance(CurrencyType.Soft));
            Assert.Equal(500, Balance(CurrencyType.Exp));

            Engine.LoadScene("Loduot");
            Run("frames 150");
            Assert.True(GameObject.Find("Canvas").transform.Find("RoundStats").gameObject.activeSelf);
            Assert.Equal("250", Shown(Stats + "Regular/Coins/Value"));
            Assert.Equal("2", Shown(Stats + "Level/_levelText"));
            Assert.Equal(250, Balance(CurrencyType.Soft));
            Assert.Equal(500, BackendProfile().Currencies[CurrencyType.Exp]);

            Run("click " + Stats + "DoubleAward/Double", "frames 3");
            Assert.Equal(500, Balance(CurrencyType.Soft));
            Assert.Equal(500, BackendProfile().Currencies[CurrencyType.Soft]);
            DraviBex.SharedLogicClient.SharedLogicCommand.RewardModule.GiveAdDoubleReward();
            Assert.Equal(500, Balance(CurrencyType.Soft));

            Run("click " + Stats + "DoubleAward/Result/Close", "frames 3");
            Engine.LoadScene("Loduot");
            Run("frames 150");
            Assert.False(GameObject.Find("Canvas").transform.Find("RoundStats").gameObject.activeSelf);
        }
    }
}
