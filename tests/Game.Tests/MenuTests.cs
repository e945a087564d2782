using System.Linq;
using CaltaTix.Legion.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main menu of the start's first scene, driven by clicks, keys and frames.</summary>
    public class MenuTests : GameHost
    {
        private static readonly string[] Panels = { "MainPanel", "PlayGame", "Settings", "PlayerInfo", "PremiumMenu", "DailyRewards" };

        private static string[] Open()
        {
            return Panels.Where(p => GameObject.Find("Canvas").transform.Find(p).gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void EachButtonShowsItsPanelAloneAndEscapeReturnsToTheMainPanel()
        {
            Run("frames 3");
            Assert.Equal(new[] { "MainPanel" }, Open());

            var buttons = new[]
            {
                ("Canvas/PlayerBar/Play", "PlayGame"), ("Canvas/MainPanel/Settings", "Settings"),
                ("Canvas/PlayerBar/Statistics", "PlayerInfo"), ("Canvas/PlayerBar/Premium", "PremiumMenu"),
            };
            foreach (var (button, panel) in buttons)
            {
                Run("click " + button, "frames 1");
                Assert.Equal(new[] { panel }, Open());
                Run("key Escape", "frames 1");
                Assert.Equal(new[] { "MainPanel" }, Open());
            }
            Run("click Canvas/MainPanel/DailyRewards", "frames 1");
            Assert.Equal(new[] { "DailyRewards" }, Open());
        }

        [Fact]
        public void BankTransferOpensThePremiumMenuOnTheCurrencysTab()
        {
            Run("frames 3", "click Canvas/PlayerBar/_playerMoney/Bank", "frames 3");
            Assert.Equal(new[] { "PremiumMenu" }, Open());
            Assert.True(Find<CustomTab>("Canvas/PremiumMenu/Tabs/CCPacks").Active);

            Run("key Escape", "click Canvas/PlayerBar/_playerGold/Bank", "frames 3");
            Assert.True(Find<CustomTab>("Canvas/PremiumMenu/Tabs/GCPacks").Active);
        }

        [Fact]
        public void PlayerBarShowsTheProfile()
        {
            Run("frames 3");
            Assert.Equal(Social.localUser.userName, Shown("Canvas/PlayerBar/_playerNameText"));
            Assert.Equal("1", Shown("Canvas/PlayerBar/_playerLevelText"));
            Assert.Equal("Cadet", Shown("Canvas/PlayerBar/_rankText"));
            Assert.Equal("0 / 500", Shown("Canvas/PlayerBar/_levelExpirienceText"));
            Assert.Equal("0", Shown("Canvas/PlayerBar/_playerGold"));
        }

        [Fact]
        public void PlayItemShowsTheLoadingBoxAndSpawnsTheEquippedPlaneInItsLevel()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play", "frames 1");
            Random.InitState(1);
            Find<Button>("Canvas/PlayGame/Training").onClick.Invoke();
            Assert.True(Object.FindObjectOfType<MainMenuUiLoadingBoxBehaviour>().State);

            Run("frames 3");
            Assert.Equal("01_Training", SceneManager.GetActiveScene().name);
            Assert.True(SceneManager.GetSceneByName("BattleGui").isLoaded);
            var plane = GameMode.instance.GlobalPlayer.Vehicle;
            Assert.Equal("f16", plane._ship.GetBbItem().itemId);
        }
    }
}
