/*
 * Covers the HQ raid started from the play panel tile. OpenRaid grants 500 Exp and reloads
 * "Loduot" so the tile is built for the new level, and PlayRaid clicks the tile and checks that
 * the raid scene loaded. In a battle the HQ is damaged directly with Hit, and the results are read
 * from the HQRaidModule, the backend profile and the tile's labels. Some tests call the shared
 * logic commands directly to set up state (used tickets, destroyed HQs, rewards) without flying.
 */
using System;
using System.Linq;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using UnityDI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The HQ raid from the play panel's tile: tickets, the raid level's waves, the wave reached and its reward; RaidEvent and the raid store.</summary>
    public class RaidTests : GameHost
    {
        private const string Tile = "Canvas/PlayGame/Raid";

        /// <summary>
        /// Looked up by the "HQ" object name on every read, so the value always comes from the
        /// current scene.
        /// </summary>
        private static FireableObjects Stab => GameObject.Find("HQ").GetComponent<FireableObjects>();

        private static HQRaidModule Raid => ContainerHolder.Container.Resolve<HQRaidModule>();

        /// <summary>
        /// Sorted by name, so the comparisons below don't depend on spawn order.
        /// </summary>
        private static string[] Defenders() => Object.FindObjectsOfType<AritifitialInteligence>().Select(a => a.name).OrderBy(n => n).ToArray();

        /// <summary>
        /// Only the damage amount is set in the damage options.
        /// </summary>
        private static void Hit(FireableObjects target, float damage) => target.AddDamage(new FireableObjects.DamageOptions { dmg = damage });

        /// <summary>A player at the raid's level (2) in the menu's play panel.</summary>
        private void OpenRaid()
        {
            GiveCurrency(CurrencyType.Exp, 500);
            // The menu scene is reloaded so the tile is built again with the new level.
            Engine.LoadScene("Loduot");
            Run("frames 3", "click Canvas/PlayerBar/Play", "frames 2");
        }

        private void PlayRaid()
        {
            Run("click " + Tile, "frames 30");
            // This check fails straight away if the tile refused to start the raid.
            Assert.Equal("04_Raid", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void APlayedTicketLaunchesTheWaveWhoseDestroyedHqRecordsTheNextWaveAndGivesItsChestOnce()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play", "frames 2");
            Assert.Equal("Required level: 2", Shown(Tile + "/Progress"));
            Assert.False(Find<Button>(Tile).interactable);
            // Below level 2 the tile is disabled and shows a lock.
            Assert.Contains("Lock", Run("show " + Tile));

            OpenRaid();
            Assert.DoesNotContain("Lock", Run("show " + Tile));
            Assert.Equal("Level 1", Shown(Tile + "/Progress"));
            Assert.Equal("Tickets: 3/3", Shown(Tile + "/Tickets"));
            PlayRaid();
            Assert.Equal(1000f, Stab.Health);
            Assert.Equal(new[] { "EnemyBoat(Clone)", "EnemyFighter(Clone)" }, Defenders());
            // 600 of the HQ's 1000 health is taken, which brings in an interceptor next to the
            // first defenders.
            Hit(Stab, 600f);
            Run("frames 1");
            Assert.Equal(new[] { "EnemyBoat(Clone)", "EnemyFighter(Clone)", "EnemyInterceptor(Clone)" }, Defenders());

            Hit(Stab, 400f);
            // The remaining 400 destroys the HQ; 150 frames give the scene time to return to the
            // menu.
            Run("frames 150");
            Assert.Equal("Loduot", SceneManager.GetActiveScene().name);
            Assert.Equal(1, Raid.raidLevel);
            Assert.Equal(1, BackendProfile().RaidLevel);
            Run("click Canvas/PlayerBar/Play", "frames 2");
            Assert.True(Find<Text>(Tile + "/TakeReward").gameObject.activeSelf);
            // One ticket was spent on the raid, so 3/3 becomes 2/3.
            Assert.Equal("Tickets: 2/3", Shown(Tile + "/Tickets"));

            Run("click " + Tile, "frames 20");
            // The reward is claimed by clicking the tile, and a second GiveReward returns null, so
            // it is paid only once.
            Assert.Equal("2000 Soft, 5 Hard", Shown("Canvas/MessageBox/Root/Message/Text"));
            Assert.Equal(5, Balance(CurrencyType.Hard));
            Assert.Equal(5, BackendProfile().Currencies[CurrencyType.Hard]);
            Assert.Null(SharedLogicCommand.HQRaidModule.GiveReward());
            Assert.Equal("Level 2", Shown(Tile + "/Progress"));
            // After the reward the tile moves to level 2 with an empty progress bar.
            Assert.Equal(0f, Find<Slider>(Tile + "/Bar").value);
        }

        [Fact]
        public void ALevelUpOnThePlayPanelUnlocksTheTileAndAWaitingRewardHidesTheTicketsTimer()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play", "frames 2");
            GiveCurrency(CurrencyType.Exp, 500);
            Run("frames 2");
            Assert.True(Find<Button>(Tile).interactable);
            Assert.DoesNotContain("Lock", Run("show " + Tile));

            SharedLogicCommand.HQRaidTicketModule.UseTicket();
            // A saved HQ health of 600 together with a used ticket makes the tile show the ticket
            // timer.
            SharedLogicCommand.HQRaidModule.SaveShortState(600f);
            Run("frames 2");
            Assert.Contains("Timer", Run("show " + Tile));
            // Once the HQ is destroyed a reward is waiting, and the timer is hidden.
            SharedLogicCommand.HQRaidModule.OnStabDestroyed();
            Run("frames 40");
            Assert.DoesNotContain("Timer", Run("show " + Tile));
        }

        [Fact]
        public void ThePlayersDeathKeepsTheHqsHealthForTheNextRaidAndTheTileShowsItWithTheTicketsTimer()
        {
            OpenRaid();
            PlayRaid();
            Hit(Stab, 400f);
            // Damage of 1e6 kills the player's plane outright, ending the raid with the HQ still
            // at 600.
            Hit(GameMode.instance.GlobalPlayer.GetComponent<FireableObjects>(), 1e6f);
            Run("frames 160");
            Assert.Equal("Loduot", SceneManager.GetActiveScene().name);
            Run("click Canvas/PlayerBar/Play", "frames 2");
            Assert.Equal("Level 1", Shown(Tile + "/Progress"));
            // The bar shows the damage done: 400 of 1000 gives 0.4.
            Assert.Equal(0.4f, Find<Slider>(Tile + "/Bar").value, 3);
            Assert.StartsWith("29m ", Shown(Tile + "/Timer"));

            PlayRaid();
            // The next raid starts from the saved 600 health, with the first wave's defenders.
            Assert.Equal(600f, Stab.health);
            Assert.Equal(new[] { "EnemyBoat(Clone)", "EnemyFighter(Clone)" }, Defenders());
        }

        [Fact]
        public void PastTheListedWavesTheLastComesAgainWithItsHealthAndDamageScaled()
        {
            OpenRaid();
            for (var i = 0; i < 5; i++)
            {
                // Five destroyed HQs take the raid past its listed waves.
                SharedLogicCommand.HQRaidModule.OnStabDestroyed();
            }
            SharedLogicCommand.HQRaidModule.GiveReward();
            // The reward for the reached wave is 20 hard currency.
            Assert.Equal(20, Balance(CurrencyType.Hard));
            Run("frames 2");
            PlayRaid();
            // The last wave comes again with its HQ's 2000 health scaled by 1.4, which is 2800.
            Assert.Equal(2000f * 1.4f, Stab.Health, 2);
            var fighter = Object.FindObjectsOfType<AircraftAritifitialInteligence>().First(a => a.name == "EnemyFighter(Clone)");
            Assert.Equal(140f, fighter.GetComponent<FireableObjects>().Health, 2);
            // The fighter's health (140) and both bullet damages (14 and 16.8) are expected after
            // scaling; the damages are rounded to 2 places first.
            Assert.Equal(new[] { 14f, 16.8f }, fighter._vehicle.PrimaryWeapons[0].GetComponent<VehWeapon>()._bulletDamage.Select(d => (float)Math.Round(d, 2)));
        }

        [Fact]
        public void WithoutTicketsTheRaidIsRefusedUntilOneComesBackWithTime()
        {
            OpenRaid();
            for (var i = 0; i < 3; i++)
            {
                Assert.True(SharedLogicCommand.HQRaidTicketModule.UseTicket());
            }
            // With no tickets left, the click shows "No tickets" and the menu stays loaded.
            Run("click " + Tile, "frames 2");
            Assert.Equal("Loduot", SceneManager.GetActiveScene().name);
            Assert.Equal("No tickets", Shown("Canvas/MessageBox/Root/Message/Header"));
            Assert.Equal("Tickets: 0/3", Shown(Tile + "/Tickets"));

            PassTime(TimeSpan.FromMinutes(61));
            Run("frames 1");
            // 61 minutes bring back two tickets, so 0/3 becomes 2/3.
            Assert.Equal("Tickets: 2/3", Shown(Tile + "/Tickets"));
            Run("click Canvas/MessageBox/Root/Message/Ok");
            PlayRaid();
            // 3 tickets used, 2 returned and 1 used for this raid gives 2 spent.
            Assert.Equal(2, BackendProfile().RaidTicketsSpent);
        }

        [Fact]
        public void ARaidKillPaysRaidEvent()
        {
            OpenRaid();
            PlayRaid();
            // The fighter is killed outright, and the kill pays 25 RaidEvent both locally and in
            // the backend.
            Hit(Object.FindObjectsOfType<AircraftAritifitialInteligence>().First(a => a.name == "EnemyFighter(Clone)").GetComponent<FireableObjects>(), 1e6f);
            Run("frames 2");
            Assert.Equal(25, Balance(CurrencyType.RaidEvent));
            Assert.Equal(25, BackendProfile().Currencies[CurrencyType.RaidEvent]);
        }

        [Fact]
        public void TheRaidStoreSellsAnAffordableRaidItemOnceAndTheHangarThenListsIt()
        {
            const string Store = "RaidStore(Clone)/";
            GiveCurrency(CurrencyType.RaidEvent, 125);
            Run("frames 3", "click Canvas/MainPanel/RaidStore");
            Assert.Equal("125", Shown(Store + "Balance"));
            Assert.Equal("Night 100", Shown(Store + "Content/camo_night/Label"));
            // 125 minus 100 for Night leaves 25. The second Night click charges nothing, and
            // Arctic at 50 is refused.
            Run("click " + Store + "Content/camo_night", "click " + Store + "Content/camo_night", "click " + Store + "Content/camo_arctic");
            Assert.Equal("25", Shown(Store + "Balance"));
            Assert.Equal("Night Purchased", Shown(Store + "Content/camo_night/Label"));
            Assert.Equal("Arctic 50", Shown(Store + "Content/camo_arctic/Label"));
            Assert.Contains("camo_night", BackendProfile().Properties);
            Assert.DoesNotContain("camo_arctic", BackendProfile().Properties);
            Assert.Equal(25, BackendProfile().Currencies[CurrencyType.RaidEvent]);
            // CanBuy is false for "camo_desert" here, checked straight through the shared logic.
            Assert.False(SharedLogicCommand.HQRaidModule.CanBuy("camo_desert"));

            Run("click " + Store + "Close", "click Canvas/MainPanel/Categories/Colors");
            // The hangar's Colors list includes only the camo that was bought.
            Assert.Contains("camo_night", Run("show Canvas/MainPanel/Slider/Content"));
            Assert.DoesNotContain("camo_arctic", Run("show Canvas/MainPanel/Slider/Content"));
        }
    }
}
