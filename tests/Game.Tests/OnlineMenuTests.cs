/*
 * Drives the menu's custom games screen through the host's command strings ("click", "type",
 * "frames", "show") and checks the Photon room and scene that result. Every test waits for the
 * lobby before touching the panel. Each test instance makes a fresh room name, so rooms left by
 * earlier runs on the same server don't match. The browser and disconnect tests add a SecondStart:
 * its Until repeats commands there and runs this start's frames between tries, so both sides keep
 * advancing while either one waits.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The online menu: the custom games screen creates a room and finds and joins one; a dropped player's plane.</summary>
    public class OnlineMenuTests : GameHost
    {
        /// <summary>
        /// Path prefixes for the two tabs' controls; each use appends a child path such as
        /// "Map/Label".
        /// </summary>
        private const string Create = "Canvas/CustomGames/Create/";
        private const string Find = "Canvas/CustomGames/Find/";

        /// <summary>
        /// Set in the field initializer, so UseFreePorts runs for every test instance before any
        /// test body starts.
        /// </summary>
        private readonly int _port = SecondStart.UseFreePorts();
        /// <summary>
        /// "Alpha " plus the first 6 hex digits of a new GUID, for example "Alpha 3f9a1c", which is
        /// 12 characters long.
        /// </summary>
        private readonly string _room = "Alpha " + Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// Searched again on every read, so the count includes planes that have just spawned or
        /// been destroyed.
        /// </summary>
        private static bBPhotonNetworkPlayer[] Planes => UnityEngine.Object.FindObjectsOfType<bBPhotonNetworkPlayer>();

        /// <summary>
        /// True once a game mode exists and holds the local player, which is how these tests know
        /// the battle has started.
        /// </summary>
        private static bool Spawned => GameMode.instance != null && GameMode.instance.GlobalPlayer != null;

        /// <summary>Once connected (the menu's connection retries every second), the play panel's custom games.</summary>
        private void OpenCustomGames()
        {
            // The panel's buttons are clicked only once the lobby is reached, because the lobby is
            // what the room lists and room creation depend on.
            Until(() => PhotonNetwork.insideLobby);
            Run("click Canvas/PlayerBar/Play", "click Canvas/PlayGame/CustomGames", "frames 2");
        }

        [Fact]
        public void CreateGamePicksRoundAndMapWithItsArrowsAndItsRoomLoadsThatBattle()
        {
            OpenCustomGames();
            // These are the defaults before any arrow is clicked.
            Assert.Equal("Team deathmatch", Shown(Create + "RoundType/Label"));
            Assert.Equal("Ocean", Shown(Create + "Map/Label"));
            // Right once from Ocean gives Islands, and left from Team deathmatch gives Deathmatch;
            // the second Right below goes from Islands back to Ocean, so the choice wraps around.
            Run("click " + Create + "Map/Right", "click " + Create + "RoundType/Left");
            Assert.Equal("Deathmatch", Shown(Create + "RoundType/Label"));
            Assert.Equal("Islands", Shown(Create + "Map/Label"));
            Assert.Equal("05_Islands", Find<Image>(Create + "MapIcon").sprite.name);
            Run("click " + Create + "Map/Right");
            Assert.Equal("Ocean", Shown(Create + "Map/Label"));

            // Ocean is the selected map at this point, so the battle must load the Ocean scene.
            Run("type " + Create + "ServerName " + _room, "type " + Create + "Password secret", "click " + Create + "Start");
            Until(() => Spawned);
            Assert.Equal("04_Ocean", SceneManager.GetActiveScene().name);
            Assert.Equal(_room, PhotonNetwork.room.Name);
            // The round type is stored as its enum's int value under the "prop" key.
            Assert.Equal((int)RoundType.BB_DEATHMATCH, PhotonNetwork.room.CustomProperties["prop"]);
            Assert.Equal("secret", PhotonNetwork.room.CustomProperties["password"]);
            // In this deathmatch the "team" property holds the player's own ID.
            Assert.Equal(PhotonNetwork.player.ID, PhotonNetwork.player.CustomProperties["team"]);
        }

        [Fact]
        public void RoomBrowserListsTheRoomWithItsMapAndPlayersSearchFiltersItAndItsPasswordLetsTheOtherJoin()
        {
            OpenCustomGames();
            // One Right click selects Islands, which the browser listing is expected to show.
            Run("click " + Create + "Map/Right", "type " + Create + "ServerName " + _room, "type " + Create + "Password pw",
                "click " + Create + "Start");
            Until(() => Spawned);
            using var other = new SecondStart();
            // The commands open the Find tab, refresh it and show the list; after each try this
            // start runs 5 frames so the host keeps serving. The returned text is the last list
            // shown.
            string list = other.Until(o => o.Contains(_room), () => Run("frames 5"), "frames 60", "click Canvas/PlayerBar/Play",
                "click Canvas/PlayGame/CustomGames", "click Canvas/CustomGames/FindTab", "click " + Find + "Refresh", "frames 5",
                "show " + Find + "List");
            Assert.Contains("Map  \"Islands\"", list);
            Assert.Contains("MatchType  \"Team deathmatch\"", list);
            // One player, the host, out of a limit of eight.
            Assert.Contains("CountOfPlayers  \"1/8\"", list);

            // After the search mode is switched on, an unrelated term must hide the room.
            other.Run("click " + Find + "SearchMode", "type " + Find + "Search/Input Zulu", "frames 2");
            Assert.DoesNotContain(_room, other.Run("show " + Find + "List"));
            // With the 12-character name, the first 8 characters are "Alpha " plus two GUID
            // digits, so a prefix of the name still matches.
            other.Run("type " + Find + "Search/Input " + _room.Substring(0, 8), "frames 2");
            Assert.Contains(_room, other.Run("show " + Find + "List"));

            // No password has been typed yet, so the join is refused and a message box opens.
            string refused = other.Run("click " + Find + "List/ServerItem(Clone)", "frames 20", "show Canvas/MessageBox");
            Assert.Contains("Wrong password.", refused);
            // The refused join must not have added a player to the host's room.
            Assert.Equal(1, PhotonNetwork.room.PlayerCount);
            other.Run("click Canvas/MessageBox/Root/Message/Ok", "type " + Find + "Password pw", "click " + Find + "List/ServerItem(Clone)");
            other.Until(_ => Planes.Length == 2, () => Run("frames 5"), "frames 5");
            Assert.Equal(2, PhotonNetwork.room.PlayerCount);
            // A bare "show" dumps the other start's scene, and spawn points there mean it has
            // entered the battle.
            Assert.Contains("SpawnPoints", other.Run("show"));
        }

        [Fact]
        public void WhenTheOtherStartEndsItsPlaneIsMarkedDisconnectedAfterItsWaitingTime()
        {
            Until(() => PhotonNetwork.insideLobby);
            // Quick deathmatch from the play panel, with no custom room.
            Run("click Canvas/PlayerBar/Play", "click Canvas/PlayGame/Deathmatch");
            Until(() => Spawned);
            using var other = new SecondStart();
            other.Run("frames 3", "click Canvas/PlayerBar/Play");
            // The second start joins only after its own panel counts both players online.
            other.Until(o => o.Contains("Online: <color=white>2"), () => Run("frames 5"), "frames 5", "show Canvas/PlayGame/Online");
            other.Run("click Canvas/PlayGame/Deathmatch");
            other.Until(_ => Planes.Length == 2, () => Run("frames 5"), "frames 5");
            // The only plane that is not owned locally is the second start's plane, seen from this
            // start.
            var remote = Planes.Single(p => !p.photonView.isMine).GetComponent<DisconnectStatusMonitor>();
            // Six turns of 5 frames on each side give 30 frames in which a connected player must
            // never be flagged.
            for (var turn = 0; turn < 6; turn++)
            {
                other.Run("frames 5");
                Run("frames 5");
                Assert.False(remote.isDisconnected);
            }

            // After End, this start keeps running alone.
            other.End();
            Run("frames 10");
            // After 10 frames the waiting time has not yet passed; after 40 frames in all it has,
            // and the flag is set.
            Assert.False(remote.isDisconnected);
            Run("frames 30");
            Assert.True(remote.isDisconnected);
            // The HUD marker for that plane is expected to have its first image switched to the
            // "Disconnected" sprite.
            var marker = Find<bl_HudManager>("Hud/Markers").GetWidgetByTarget(remote.gameObject).hud;
            Assert.Equal("Disconnected", marker.GetComponentsInChildren<Image>().First().sprite.name);
        }
    }
}
