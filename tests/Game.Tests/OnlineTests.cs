/*
 * Two-start Photon tests: this start hosts the server and a SecondStart joins it, and the test
 * checks what each side sees. Connected opens both play panels and waits until each one counts two
 * players. The private Until(other, condition) then takes turns: it runs 5 frames in the second
 * start and 5 here until the condition on this start's state holds. The second start's scene is
 * read as text through "show", so names and HUD marks are found by plain string matching.
 */
using System.Collections.Generic;
using System.Linq;
using DraviBex.SharedLogicClient;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Two starts against each other: this one hosts the Photon stand-in server, a second start joins it.</summary>
    public class OnlineTests : GameHost
    {
        /// <summary>
        /// One command string serves both starts, so both reach the same quick team deathmatch.
        /// </summary>
        private const string QuickTdm = "click Canvas/PlayGame/TeamDeathmatch";

        private readonly int _port = SecondStart.UseFreePorts();

        private static bBPhotonNetworkPlayer[] Planes => Object.FindObjectsOfType<bBPhotonNetworkPlayer>();

        [Fact]
        public void MenuConnectsAndItsPlayPanelShowsThePlayersOnlineAndTheirBattles()
        {
            using var other = Connected();
            // The other start's play panel must also count two players online before any battle
            // exists.
            other.Until(o => o.Contains("Online: <color=white>2</color>"), () => Run("frames 1"), "show Canvas/PlayGame");
            Assert.Equal("Battles: <color=white>0</color>", Shown("Canvas/PlayGame/Battles"));

            other.Run(QuickTdm);
            // Only the other start is in a battle here, and this start's panel has to see that
            // battle.
            Until(other, () => Shown("Canvas/PlayGame/Battles") == "Battles: <color=white>1</color>");
        }

        [Fact]
        public void QuickPlayersShareARoomAndSeeEachOthersNamedPlaneFlyAndTakeHits()
        {
            using var other = Connected();
            // This start's Photon name is read before the rename; the remote plane is expected to
            // carry that same name.
            string otherName = PhotonNetwork.playerName;
            // The rename happens before this start joins, so its plane is created under the name
            // "Host".
            SharedLogicCommand.PlayerIdentityModule.ChangeName("Host");
            Run(QuickTdm);
            // The other start begins quick play only after this start has spawned, so it joins
            // this room rather than making its own.
            Until(other, () => GameMode.instance != null && GameMode.instance.GlobalPlayer != null);
            other.Run(QuickTdm);

            // Quick play joined the room that this start's quick play made, and the planes arrived both ways.
            Until(other, () => Planes.Length == 2);
            Assert.Equal(2, PhotonNetwork.room.PlayerCount);
            // The other start must show a line that is exactly "Host", which is this start's plane
            // name as seen there.
            other.Until(o => o.Split('\n').Any(l => l.TrimEnd() == "Host"), () => Run("frames 5"), "frames 5", "show");
            var remote = Planes.Single(p => !p.photonView.isMine);
            Assert.Equal(otherName, remote.name);
            Assert.Equal("Host", Planes.Single(p => p.photonView.isMine).name);

            var from = remote.transform.position;
            // A remote plane that moves more than 30 units proves that position updates keep
            // arriving.
            Until(other, () => Vector3.Distance(from, remote.transform.position) > 30f);

            var health = remote.GetComponent<FireableObjects>().health;
            // 30 damage is sent through the network path, and the hit is confirmed by the health
            // the other start reports back.
            GameMode.instance.GlobalPlayer.Vehicle.NetworkDamageHim(remote.gameObject, 30f, "m61", remote.transform.position);
            Until(other, () => remote.GetComponent<FireableObjects>().health < health);
        }

        [Fact]
        public void LeavingABattleThroughTheExitBoxLoadsTheMenuOnceAndStaysConnected()
        {
            using var other = Connected();
            SharedLogicCommand.PlayerIdentityModule.ChangeName("Host");
            Run(QuickTdm);
            Until(other, () => GameMode.instance != null && GameMode.instance.GlobalPlayer != null);
            other.Run(QuickTdm);
            Until(other, () => Planes.Length == 2);
            // HUD markers and the "Host" name must be visible on the other side before leaving, so
            // that their removal afterwards means something.
            other.Until(o => o.Contains("HudMark") && HostShown(o), () => Run("frames 5"), "frames 5", "show");

            var loaded = new List<string>();
            // Every scene loaded from here on is recorded, so the test can check that the menu
            // loaded only once.
            SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
            var remote = Planes.Single(p => !p.photonView.isMine).gameObject;
            Run("click Hud/Exit", "click Hud/ExitBox/Box/Accept");
            // The loop runs one frame at a time until the room is gone, sending a tiny hit each
            // frame.
            while (PhotonNetwork.room != null)
            {
                // Until the server confirms the leave, the plane still hits the other: that is dropped.
                GameMode.instance.GlobalPlayer.Vehicle.NetworkDamageHim(remote, 0.01f, "m61", remote.transform.position);
                Run("frames 1");
            }
            // After the leave, the other start must drop both this plane's marker and its name.
            other.Until(o => !o.Contains("HudMark") && !HostShown(o), () => Run("frames 5"), "frames 5", "show");
            Run("frames 30");
            Assert.True(PhotonNetwork.connected);
            // Among the menu scenes, exactly "MainMenu" then "Loduot" must load, each one once.
            Assert.Equal(new[] { "MainMenu", "Loduot" }, loaded.Where(n => n == "MainMenu" || n == "Loduot"));

            Run("click Canvas/PlayerBar/Play", QuickTdm);
            // A new quick play has to bring both starts back into one room without reconnecting.
            Until(other, () => PhotonNetwork.room != null && PhotonNetwork.room.PlayerCount == 2);
        }

        /// <summary>
        /// Lines are trimmed and compared whole, so a line such as "Hostile" does not count.
        /// </summary>
        private static bool HostShown(string shown) => shown.Split('\n').Any(l => l.Trim() == "Host");

        /// <summary>A second start, once both menus are connected to this start's server (the play panels open).</summary>
        private SecondStart Connected()
        {
            // This start opens its panel before the second start is created, and each start gets 3
            // frames first.
            Run("frames 3", "click Canvas/PlayerBar/Play");
            var other = new SecondStart();
            other.Run("frames 3", "click Canvas/PlayerBar/Play");
            Until(other, () => Shown("Canvas/PlayGame/Online") == "Online: <color=white>2</color>");
            return other;
        }

        /// <summary>Both starts run frames in turns until the condition holds here.</summary>
        private void Until(SecondStart other, System.Func<bool> condition)
        {
            // The other start's output is ignored; only this start's condition is checked after
            // each turn.
            other.Until(_ => condition(), () => Run("frames 5"), "frames 5");
        }
    }
}
