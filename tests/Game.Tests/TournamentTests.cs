/*
 * Checks tournament custom games through scripted clicks: a normal build's create page has no
 * tournament option, while a tournament build lets the arrows pick aircraft, gun and missiles,
 * equips those ids when the room starts, and shows team scores from room properties. The build
 * type and defaults are static, so the second test sets, restarts and resets them.
 */
using System;
using System.Collections;
using Xunit;

namespace Game.Tests
{
    /// <summary>Tournament options: the loadout arrows equip the choice; the tournament controls and team scores follow the build and the room.</summary>
    public class TournamentTests : GameHost
    {
        private const string Create = "Canvas/CustomGames/Create/";
        private const string Options = Create + "TournamentOptionsPanel/";

        /// <summary>
        /// Field initializers run before the GameHost base constructor, so this call happens before
        /// the host starts.
        /// </summary>
        private readonly int _port = SecondStart.UseFreePorts();

        private static string Equipped(ItemClass itemClass)
        {
            return BB_LodoutData.instance.GetEquippedItemByClass(itemClass).GetComponent<BB_Item>().itemId;
        }

        [Fact]
        public void ANormalBuildsCreatePageOffersNoTournament()
        {
            Until(() => PhotonNetwork.insideLobby);
            // The show command's output is returned by Run and searched as plain text.
            string page = Run("click Canvas/PlayerBar/Play", "click Canvas/PlayGame/CustomGames", "show Canvas/CustomGames/Create");
            Assert.Contains("ServerName", page);
            Assert.DoesNotContain("Tournament", page);
        }

        [Fact]
        public void ArrowsStepThroughPlanesGunsAndMissilesAndTheTournamentFliesTheChoiceWithRoomScores()
        {
            TournamentBuildType.Type = TournamentBuildTypeEnum.TOURNAMENT;
            try
            {
                // Restart comes after the build type change so the new game starts as a tournament
                // build.
                Restart();
                Until(() => PhotonNetwork.insideLobby);
                // Two right steps on aircraft, one left on gun and one right on missiles land on
                // the labels checked next.
                Run("click Canvas/PlayerBar/Play", "click Canvas/PlayGame/CustomGames", "click " + Create + "TournamentOptions",
                    "click " + Options + "Aircraft/Right", "click " + Options + "Aircraft/Right", "click " + Options + "Gun/Left",
                    "click " + Options + "Missiles/Right");
                Assert.Equal("Su-27 Flanker", Shown(Options + "Aircraft/Label"));
                Assert.Equal("GSh-30", Shown(Options + "Gun/Label"));
                Assert.Equal("AIM-9 Sidewinder", Shown(Options + "Missiles/Label"));
                Assert.Equal("su27", MainMenuUiTournament.DefaultAicraft);

                Run("click " + Create + "Tournament", "click " + Create + "Start");
                Until(() => GameMode.instance != null && GameMode.instance.GlobalPlayer != null);
                // The ship, primary and secondary weapon slots, in that order, must hold the ids
                // matching the chosen labels.
                Assert.Equal(new[] { "su27", "gsh30", "aim9" },
                    new[] { Equipped(ItemClass.SHIP), Equipped(ItemClass.PRIMARYWEAPON), Equipped(ItemClass.SECONDARYWEAPON) });
                PhotonNetwork.room.SetCustomProperties(new Hashtable { { "teamA", 3 }, { "teamB", 1 } });
                Run("frames 3");
                // Each score comes from teamA or teamB and is wrapped in a white color tag with a
                // trailing space.
                Assert.Equal("TEAM ALPHA - <color=white>3 </color>", Shown("Hud/Tournament/_teamA"));
                Assert.Equal("TEAM BRAVO - <color=white>1 </color>", Shown("Hud/Tournament/_teamB"));
            }
            finally
            {
                TournamentBuildType.Type = TournamentBuildTypeEnum.NoTournament;
                // The chained assignment clears all three defaults, so later tests in this process
                // see no leftover choice.
                MainMenuUiTournament.DefaultAicraft = MainMenuUiTournament.DefaultGun = MainMenuUiTournament.DefaultMissiles = "";
            }
        }
    }
}
