/*
 * Exercises the client path: PlayerPrefsProxy and SharedLogicCommand calls become commands that
 * the CommandProcessor handles and the RequestQueue forwards to BackendServer. The tests then
 * inspect the backend's profile. Restart brings the game up again on the same data, which shows
 * what was stored locally and which queued commands are sent on start. A wrapper around
 * BackendServer.RunCommand counts the commands that arrive.
 */
using System;
using Backend;
using DraviBex.SharedLogicClient;
using DraviBex.ServerClientUtils;
using UnityDI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Shared commands sent as the game sends them: through SharedLogicCommand, the processor and the backend stand-in.</summary>
    public class SharedLogicTests : GameHost
    {
        /// <summary>Counts the commands that reach the backend from now on.</summary>
        private static Func<int> CountBackendCommands()
        {
            // Both lambdas capture count. The wrapper keeps the previous delegate and forwards to
            // it, so the backend still runs every command it counts.
            var count = 0;
            var run = BackendServer.RunCommand;
            BackendServer.RunCommand = (profile, command) =>
            {
                count++;
                return run(profile, command);
            };
            return () => count;
        }

        [Fact]
        public void APrefSetIsReadBackKeptAfterARestartAndInTheBackendsCopyUntilDeleted()
        {
            var sent = CountBackendCommands();
            PlayerPrefsProxy.SetInt("Kills", 7);
            // Setting the same value again sends nothing, so three calls produce two commands.
            PlayerPrefsProxy.SetInt("Kills", 7);
            PlayerPrefsProxy.SetString("Callsign", "Ace");
            Assert.Equal(2, sent());

            Restart();

            Assert.Equal(7, PlayerPrefsProxy.GetInt("Kills"));
            Assert.Equal("Ace", PlayerPrefsProxy.GetString("Callsign"));
            Assert.Equal(7, BackendProfile().PlayerPrefsInts["Kills"]);
            PlayerPrefsProxy.DeleteKey("Kills");
            Assert.False(PlayerPrefsProxy.HasKey("Kills"));
            Assert.False(BackendProfile().PlayerPrefsInts.ContainsKey("Kills"));
        }

        [Fact]
        public void ANewNameReachesThePlayerItsListenersAndPhoton()
        {
            Run("frames 1");
            var playerName = PlayerName.instance;
            Assert.Equal(Social.localUser.userName, playerName.Name);
            Assert.Equal(Social.localUser.userName, PhotonNetwork.playerName);
            string announced = null;
            playerName.onNameChanged += name => announced = name;

            Assert.True(SharedLogicCommand.PlayerIdentityModule.ChangeName("Ace"));

            Assert.Equal("Ace", playerName.Name);
            Assert.Equal("Ace", announced);
            Assert.Equal("Ace", PhotonNetwork.playerName);
            Assert.Equal("Ace", BackendProfile().PlayerName);
            // A name of only spaces counts as empty, and the current name with spaces around it
            // counts as a duplicate.
            Assert.Equal(PlayerName.NameStatus.empty, playerName.GetNameStatus("  "));
            Assert.Equal(PlayerName.NameStatus.duplicate, playerName.GetNameStatus(" Ace "));
            Assert.Equal(PlayerName.NameStatus.correct, playerName.GetNameStatus("Bee"));
        }

        [Fact]
        public void UnsentCommandsAreSentAfterARestartUnlessWipedAndABlockedProcessorRunsNone()
        {
            Run("frames 1");
            // The frozen queue holds the command, so the backend lacks it until the restart sends
            // it.
            ContainerHolder.Container.Resolve<RequestQueue>().Freeze();
            PlayerPrefsProxy.SetInt("Sent", 1);
            Assert.False(BackendProfile().PlayerPrefsInts.ContainsKey("Sent"));

            Restart();
            Assert.Equal(1, BackendProfile().PlayerPrefsInts["Sent"]);

            var processor = ContainerHolder.Container.Resolve<CommandProcessor>();
            ContainerHolder.Container.Resolve<RequestQueue>().Freeze();
            PlayerPrefsProxy.SetInt("Wiped", 1);
            // Wiping drops the queued Wiped command. The blocked processor refuses Blocked
            // outright: it is neither stored locally nor sent after the restart.
            processor.WipeCommandsLogAndRequestsInQueue();
            processor.BlockedUntilGameRestart = true;
            PlayerPrefsProxy.SetInt("Blocked", 1);
            Assert.False(PlayerPrefsProxy.HasKey("Blocked"));

            Restart();
            Assert.False(BackendProfile().PlayerPrefsInts.ContainsKey("Wiped"));
            Assert.False(BackendProfile().PlayerPrefsInts.ContainsKey("Blocked"));
        }
    }
}
