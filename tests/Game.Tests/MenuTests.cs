/*
 * Drives the main menu with clicks, keys and frames. It checks which known panels are open, the
 * typed message box, the fading cover, the pages opened by share and privacy, the tabs the bank
 * buttons choose, the player bar, and the start of a level. Open looks each panel up under Canvas
 * by transform, so inactive ones are found too, and keeps only the active ones; this lets a test
 * demand that exactly one panel shows.
 */
using System.IO;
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
            // Each button must open only its own panel, and Escape must bring back the main panel
            // alone before the next button is tried.
            foreach (var (button, panel) in buttons)
            {
                Run("click " + button, "frames 1");
                Assert.Equal(new[] { panel }, Open());
                Run("key Escape", "frames 1");
                Assert.Equal(new[] { "MainPanel" }, Open());
            }
            // DailyRewards is only checked for opening.
            Run("click Canvas/MainPanel/DailyRewards", "frames 1");
            Assert.Equal(new[] { "DailyRewards" }, Open());
        }

        [Fact]
        public void TheMessageBoxTypesItsTextALetterAFrame()
        {
            Run("frames 3", "click Canvas/PlayerBar/GetGold", "frames 2");
            // Two frames after the click only the first letters are typed; 70 more frames reach
            // the end of the text.
            Assert.Equal("You", Shown("Canvas/MessageBox/Root/Message/Text"));
            Run("frames 70");
            Assert.EndsWith("gold coins. Thank you!", Shown("Canvas/MessageBox/Root/Message/Text"));
        }

        [Fact]
        public void AnOpeningPanelComesOutFromUnderACoverThatFadesAwayInASecond()
        {
            Run("frames 3", "click Canvas/MainPanel/Settings");
            var cover = Find<Image>("Canvas/ScreenFade/Cover");
            // Right after the click the cover is nearly opaque; 30 frames later it is switched
            // off.
            Assert.InRange(cover.color.a, 0.9f, 0.99f);
            Run("frames 30");
            Assert.False(cover.gameObject.activeSelf);
        }

        [Fact]
        public void ShareAndPrivacyOpenTheirPages()
        {
            var log = new StringWriter();
            var console = System.Console.Out;
            // OpenURL calls are read from the console output. The finally block restores the
            // console even if a click fails.
            System.Console.SetOut(log);
            try
            {
                Run("frames 3", "click Canvas/MainPanel/Share", "click Canvas/MainPanel/Settings", "click Canvas/Settings/Privacy");
            }
            finally
            {
                System.Console.SetOut(console);
            }
            Assert.Contains("OpenURL: " + SocialNetworkShare.ShareUrl + "Title", log.ToString());
            Assert.Contains("OpenURL: http://studio.example/privacy-policy", log.ToString());
        }

        [Fact]
        public void BankTransferOpensThePremiumMenuOnTheCurrencysTab()
        {
            // The money bank opens the premium menu on the CCPacks tab, and the gold bank opens it
            // on GCPacks.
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
            // A new profile shows level 1, rank Cadet, 0 of 500 experience and no gold.
            Assert.Equal("0 / 500", Shown("Canvas/PlayerBar/_levelExpirienceText"));
            Assert.Equal("0", Shown("Canvas/PlayerBar/_playerGold"));
        }

        [Fact]
        public void PlayItemShowsTheLoadingBoxAndSpawnsTheEquippedPlaneInItsLevel()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play", "frames 1");
            // UnityEngine.Random is seeded with 1 before the level starts.
            Random.InitState(1);
            // The handler is invoked directly, without running a frame, so the loading box's State
            // is checked in the same frame as the click.
            Find<Button>("Canvas/PlayGame/Training").onClick.Invoke();
            Assert.True(Object.FindObjectOfType<MainMenuUiLoadingBoxBehaviour>().State);

            Run("frames 3");
            Assert.Equal("01_Training", SceneManager.GetActiveScene().name);
            Assert.True(SceneManager.GetSceneByName("BattleGui").isLoaded);
            var plane = GameMode.instance.GlobalPlayer.Vehicle;
            // The spawned plane's item is the equipped f16.
            Assert.Equal("f16", plane._ship.GetBbItem().itemId);
        }
    }
}
