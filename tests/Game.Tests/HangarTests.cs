/*
 * Drives the hangar on the main panel through scripted clicks and frames. It checks the items
 * listed per category, the stats and offer texts, purchases against the backend profile, the
 * equipped plane across a restart, the turning model stand and the timed upgrade. The constructor
 * runs five frames, so each test starts with the panel already built.
 */
using System.Linq;
using DraviBex.SharedLogic.Modules;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main panel's hangar in the start's first scene: browse, buy, equip and upgrade.</summary>
    public class HangarTests : GameHost
    {
        private const string Panel = "Canvas/MainPanel/";

        public HangarTests()
        {
            Run("frames 5");
        }

        private static string[] Listed()
        {
            // Uses transform.Find rather than GameObject.Find, which skips inactive objects;
            // inactive children are filtered out below, and the list keeps hierarchy order.
            var content = GameObject.Find("Canvas").transform.Find("MainPanel/Slider/Content");
            return Enumerable.Range(0, content.childCount).Select(content.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray();
        }

        [Fact]
        public void EachCategoryListsItsItemsAndTheSelectedOneShowsItsStatsAndOffer()
        {
            Assert.Equal(new[] { "f16", "su35", "su27" }, Listed());
            Run("click " + Panel + "Categories/Colors");
            Assert.Equal(new[] { "camo_grey", "camo_desert" }, Listed());

            Run("click " + Panel + "Categories/Ships", "click " + Panel + "Slider/Content/su27");
            Assert.Equal("Level 1  HP 420  Speed 2500 km/h", Shown(Panel + "Shop/Stats"));
            Assert.Equal("25000 Soft", Shown(Panel + "Shop/Offer"));
            Run("click " + Panel + "Slider/Content/f16");
            // f16 is already owned, so its offer becomes the upgrade price.
            Assert.Equal("Owned upgrade 5000 Soft", Shown(Panel + "Shop/Offer"));
        }

        [Fact]
        public void ClickingTheSelectedPlaneKeepsItsMarkAndAnEquippedMiddleColourScrollsToAPosition()
        {
            Run("click " + Panel + "Slider/Content/f16");
            // Clicking the already selected plane again must leave its Selected mark on.
            Assert.Contains("Selected", Run("show " + Panel + "Slider/Content/f16"));

            // 100 in raid currency buys camo_night in the raid store, so it can then be equipped
            // from the Colors list.
            GiveCurrency(CurrencyType.RaidEvent, 100);
            Run("click " + Panel + "RaidStore", "click RaidStore(Clone)/Content/camo_night", "click RaidStore(Clone)/Close",
                "click " + Panel + "Categories/Colors", "click " + Panel + "Slider/Content/camo_night", "click " + Panel + "Have/Equip",
                "click " + Panel + "Categories/Colors", "frames 1");
            // Once camo_night is equipped and the Colors list is opened again, the slider is
            // expected at position 0.
            Assert.Equal(0f, Find<ScrollRect>(Panel + "Slider").horizontalNormalizedPosition);
        }

        [Fact]
        public void TheEquippedPlaneStandsOnATurningPlaceAndTheOneTriedOnReplacesItUntilPlay()
        {
            var place = GameObject.Find("ModelPlace").transform;
            // The stand holds one model per plane, and only the active one counts as shown.
            string Shows() => place.Cast<Transform>().Single(m => m.gameObject.activeSelf).name;
            Assert.Equal("F16(Clone)", Shows());
            var heading = place.eulerAngles.y;
            Run("frames 2");
            // Two frames must change the stand's heading, which shows that it turns.
            Assert.NotEqual(heading, place.eulerAngles.y);

            Run("click " + Panel + "Slider/Content/su27", "frames 1");
            Assert.Equal("Su27(Clone)", Shows());
            // Pressing Play drops the tried-on Su27 and brings the equipped F16 back.
            Run("click Canvas/PlayerBar/Play", "frames 1");
            Assert.Equal("F16(Clone)", Shows());
        }

        [Fact]
        public void BuyingTakesThePriceOnlyWhenEnoughAndTheEquippedPlaneOutlastsARestart()
        {
            GiveCurrency(CurrencyType.Exp, 5000);
            GiveCurrency(CurrencyType.Soft, 20000);
            // 20000 Soft falls short of the su27's 25000 price, so the message box appears and the
            // balance stays unchanged.
            Run("click " + Panel + "Slider/Content/su27", "click " + Panel + "NotHave/Buy", "frames 20");
            Assert.Equal("Not enough currency.", Shown("Canvas/MessageBox/Root/Message/Text"));
            Assert.Equal(20000, Balance(CurrencyType.Soft));
            Run("click Canvas/MessageBox/Root/Message/Ok");

            GiveCurrency(CurrencyType.Soft, 10000);
            Run("click " + Panel + "NotHave/Buy", "frames 1");
            // 20000 plus 10000 is 30000, and minus 25000 leaves 5000, both on screen and in the
            // backend profile.
            Assert.Equal(5000, Balance(CurrencyType.Soft));
            Assert.Contains("su27", BackendProfile().Properties);
            Assert.Equal(5000, BackendProfile().Currencies[CurrencyType.Soft]);
            Assert.Equal("Su-27 Flanker", Shown(Panel + "BuyEffect/ItemName"));
            Assert.Equal("- 2 / 3", Shown(Panel + "Count"));

            Run("click " + Panel + "Slider/Content/f16", "click " + Panel + "Have/Equip");
            // The equipped f16 and the bought su27 are both expected back after the restart.
            Restart();
            Run("frames 5");
            Assert.Equal("F16", BB_LodoutData.instance.ship.name);
            Assert.True(ContainerHolder.Container.Resolve<PropertyModule>().HaveProperty("su27"));
        }

        [Fact]
        public void AnUpgradeTakesItsPriceCountsDownAndThenRaisesTheStats()
        {
            GiveCurrency(CurrencyType.Soft, 6000);
            Run("click " + Panel + "Slider/Content/f16", "click " + Panel + "Have/Upgrade", "frames 1");
            // 6000 minus the 5000 upgrade price leaves 1000. The stats keep their level 1 values
            // while the timer runs.
            Assert.Equal(1000, Balance(CurrencyType.Soft));
            Assert.Equal("Speed up", Shown(Panel + "Have/Upgrade/Caption"));
            Assert.Equal("0m 30s", Shown(Panel + "Have/Upgrade/Time"));
            // Hours are not folded into days, and minutes always have two digits.
            Assert.Equal("48h 07m", Utilities.TimeStampToTime(new System.TimeSpan(48, 7, 0)));
            Assert.Equal("Level 1  HP 350  Speed 2120 km/h", Shown(Panel + "Shop/Stats"));

            // 920 frames are expected to outlast the 0m 30s countdown, after which the level 2
            // stats show and the button reads Upgrade again.
            Run("frames 920");
            Assert.Equal("Level 2  HP 400  Speed 2200 km/h", Shown(Panel + "Shop/Stats"));
            Assert.Equal("Upgrade", Shown(Panel + "Have/Upgrade/Caption"));
        }
    }
}
