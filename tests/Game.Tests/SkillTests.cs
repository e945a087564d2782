/*
 * Opens the skills page and reads it only through the UI: the name, rank and points labels, the
 * Raise button's interactable flag, and the green pips in each skill's level widget. Points come
 * from an ad dialog, from player levels, or are set straight on SkillSystemPointsCollector. Each
 * raise must spend points and stop at the skill's top level.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The skills page on the main panel: skills with their levels, raising one for skill points, points from an ad.</summary>
    public class SkillTests : GameHost
    {
        private const string Page = "Canvas/MainPanel/SkillsPage/";

        private static bool CanRaise => Find<Button>(Page + "Raise").interactable;

        /// <summary>
        /// Counts the level widget's rects whose Image colour is exactly green, which is one pip
        /// per rank.
        /// </summary>
        private static int Pips(string skill) => Find<SkillLevelUI>(Page + skill + "/Level").Rects.Count(r => r.GetComponent<Image>().color.Equals(Color.green));

        private void OpenPage()
        {
            Run("frames 3", "click Canvas/MainPanel/Skills", "frames 1");
        }

        [Fact]
        public void ARaiseSpendsAPointAndWithNoneLeftTheSkillStaysTheAdGivesOne()
        {
            OpenPage();
            Assert.Equal(new[] { 0, 0, 0 }, new[] { "armor", "firepower", "agility" }.Select(Pips));
            Run("click " + Page + "armor");
            Assert.Equal("Armor", Shown(Page + "Name"));
            Assert.Equal("Rank 0", Shown(Page + "Rank"));
            Assert.Equal("Skill points: 0", Shown(Page + "Points"));
            Assert.False(CanRaise);

            // Console output is redirected only around the ad clicks and restored in finally, so
            // the ads log line can be found even if a click throws.
            var log = new StringWriter();
            var console = System.Console.Out;
            System.Console.SetOut(log);
            try
            {
                Run("click " + Page + "GetPoints", "click " + Page + "PointsDialog/Dialog/WatchAd", "frames 2", "click " + Page + "PointsDialog/Dialog/Cancel");
            }
            finally
            {
                System.Console.SetOut(console);
            }
            Assert.Contains("[UnityAds] show: video", log.ToString());
            Assert.Equal("Skill points: 1", Shown(Page + "Points"));

            Run("click " + Page + "armor", "click " + Page + "Raise", "frames 1");
            Assert.Equal("Rank 1", Shown(Page + "Rank"));
            Assert.Equal(1, Pips("armor"));
            Assert.Equal("Skill points: 0", Shown(Page + "Points"));
            Assert.False(CanRaise);
            // With no points left, clicking the disabled Raise leaves the rank at 1.
            Run("click " + Page + "Raise");
            Assert.Equal("Rank 1", Shown(Page + "Rank"));
        }

        [Fact]
        public void WithNoRaiseSoundARaiseStillShowsTheNewRank()
        {
            OpenPage();
            // With the raise sound removed, a raise must still update the rank label.
            Object.FindObjectOfType<SkillUIBehaviour>().IncreseSkillAudio = null;
            Object.FindObjectOfType<SkillSystemPointsCollector>().SkillPoints = 1;
            Run("click " + Page + "armor", "click " + Page + "Raise");
            Assert.Equal("Rank 1", Shown(Page + "Rank"));
        }

        [Fact]
        public void EachPlayerLevelReachedGivesOnePointOnce()
        {
            // 1500 exp pays two points; loading Loduot a second time must not pay them again.
            GiveCurrency(CurrencyType.Exp, 1500);
            Engine.LoadScene("Loduot");
            OpenPage();
            Assert.Equal("Skill points: 2", Shown(Page + "Points"));
            Engine.LoadScene("Loduot");
            OpenPage();
            Assert.Equal("Skill points: 2", Shown(Page + "Points"));
        }

        [Fact]
        public void ASkillCostsItsPointsAndStopsAtItsTopLevel()
        {
            OpenPage();
            // With seven points, agility reaches rank 3 after three raises that cost 6 in all,
            // leaving 1.
            Object.FindObjectOfType<SkillSystemPointsCollector>().SkillPoints = 7;
            Run("click " + Page + "agility");
            for (var i = 0; i < 3; i++)
            {
                Assert.True(CanRaise);
                Run("click " + Page + "Raise");
            }
            Assert.Equal("Rank 3", Shown(Page + "Rank"));
            Assert.False(CanRaise);
            Assert.Equal("Skill points: 1", Shown(Page + "Points"));
            Run("click " + Page + "firepower");
            // One point still enables Raise for firepower. At 0 it is disabled, and the button's
            // state is read again after clicking the skill once more.
            Assert.True(CanRaise);
            Object.FindObjectOfType<SkillSystemPointsCollector>().SkillPoints = 0;
            Run("click " + Page + "firepower");
            Assert.False(CanRaise);
        }
    }
}
