using System.Linq;
using CaltaTix.Legion.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TabsTests : GameHost
    {
        private const string Shop = "Canvas/PremiumShop";

        private static string ShownPage()
        {
            var pages = GameObject.Find(Shop + "/Pages").transform;
            return string.Join(",", Enumerable.Range(0, pages.childCount).Select(pages.GetChild).Where(p => p.gameObject.activeSelf).Select(p => p.name));
        }

        [Fact]
        public void ClickingATabShowsItsPageAndMarksTheTab()
        {
            Run("frames 2");
            Assert.Equal("Planes", ShownPage());

            Run("click " + Shop + "/Tabs/Packages", "frames 1");

            Assert.Equal("Packages", ShownPage());
            Assert.True(Find<CustomTab>(Shop + "/Tabs/Packages").Active);
            Assert.False(Find<CustomTab>(Shop + "/Tabs/Planes").Active);
            Assert.Equal(Color.black, Find<Text>(Shop + "/Tabs/Packages/Label").color);
        }

        [Fact]
        public void OpenCustomTabFromCodeShowsThatPage()
        {
            Run("frames 2");

            Find<TabPanel>(Shop).OpenCustomTab(2);
            Run("frames 1");

            Assert.Equal("Currency", ShownPage());
            Assert.Single(Find<ToggleGroup>(Shop + "/Tabs").ActiveToggles());
            Assert.True(Find<CustomTab>(Shop + "/Tabs/Currency").Active);
        }
    }
}
