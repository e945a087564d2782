/*
 * Drives the premium shop through scripted clicks and checks that choosing a tab shows only its
 * page, marks that tab active and the other inactive, and turns its label black.
 */
using System.Linq;
using CaltaTix.Legion.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TabsTests : GameHost
    {
        private const string Shop = "Canvas/PremiumMenu";

        private static string ShownPage()
        {
            var pages = GameObject.Find(Shop + "/Pages").transform;
            // Joins the names of active children in child order, so one shown page gives a bare
            // name and two would give "A,B".
            return string.Join(",", Enumerable.Range(0, pages.childCount).Select(pages.GetChild).Where(p => p.gameObject.activeSelf).Select(p => p.name));
        }

        [Fact]
        public void ClickingATabShowsItsPageAndMarksTheTab()
        {
            Run("frames 2", "click Canvas/PlayerBar/Premium", "frames 1");
            Assert.Equal("GCPacks", ShownPage());

            Run("click " + Shop + "/Tabs/CCPacks", "frames 1");

            Assert.Equal("CCPacks", ShownPage());
            Assert.True(Find<CustomTab>(Shop + "/Tabs/CCPacks").Active);
            Assert.False(Find<CustomTab>(Shop + "/Tabs/GCPacks").Active);
            Assert.Equal(Color.black, Find<Text>(Shop + "/Tabs/CCPacks/Label").color);
        }
    }
}
