/*
 * Tests three chat paths: the menu's chat client joining channel "main", the main panel's chat
 * window, and battle chat between this start and a SecondStart. Free ports are chosen in a field
 * initializer, and then the constructor sends the console into a StringWriter. Tests poll that log
 * with Until until the expected lines appear. OtherClient builds an extra client named "Tester"
 * and returns only after it has joined "main", so anything it sends lands in the channel the game
 * uses.
 */
using System;
using System.IO;
using System.Linq;
using Chat;
using DraviBex.ChatClient;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Chat: the menu's chat client (ChatExample) on the chat server stand-in, the main panel's chat window, and the
    /// battle chat (bBChatbox) between two starts. The game's log (log4net, Debug.Log) is read from the console.
    /// </summary>
    public class ChatTests : GameHost, IDisposable
    {
        /// <summary>
        /// Field initializers run before the GameHost base constructor, so the free ports are
        /// chosen before the host starts.
        /// </summary>
        private readonly int _port = SecondStart.UseFreePorts();
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _log = new StringWriter();

        public ChatTests()
        {
            Console.SetOut(_log);
        }

        void IDisposable.Dispose()
        {
            Console.SetOut(_console);
            Dispose();
        }

        /// <summary>Another chat client in channel "main", made and joined as ChatExample does.</summary>
        private ChatClientUnity OtherClient()
        {
            var joined = false;
            var client = new GameObject("Other").AddComponent<ChatClientUnity>();
            // Only a join to "main" sets the flag; joining any other channel leaves it false.
            client.OnJoinChannel += channel => joined = channel == "main";
            client.Init("Tester", "127.0.0.1", ChatServer.Port);
            client.Connect("main", Guid.NewGuid());
            // Blocks until the join callback fires, so the returned client can send at once.
            Until(() => joined);
            return client;
        }

        [Fact]
        public void ChatExampleConnectsJoinsMainAndLogsAMessageFromAnotherClient()
        {
            Until(() => _log.ToString().Contains("ChatClient: Joined channel main"));
            Assert.Contains("ChatClient: Connected", _log.ToString());

            OtherClient().Send("hello menu");
            Until(() => _log.ToString().Contains("ChatClient: New message from Tester: hello menu"));
        }

        [Fact]
        public void ChatWindowTogglesShowsMessagesLightsTheAlertWhileClosedAndSends()
        {
            Until(() => _log.ToString().Contains("ChatClient: Joined channel main"));
            var received = "";
            var other = OtherClient();
            other.OnReceiveMessage += (user, message) => received = user + ": " + message;
            other.Send("anyone?");
            // Program.Find with TextWriter.Null looks for an object without logging anything. The
            // alert appears because the window is still closed.
            Until(() => Program.Find("Canvas/MainPanel/Chat/Alert", TextWriter.Null) != null);
            Assert.Null(Program.Find("Canvas/MainPanel/ChatWindow/Window", TextWriter.Null));

            Run("click Canvas/MainPanel/Chat");
            // Opening the window shows the waiting message and clears the alert.
            Assert.Equal("Tester: anyone?\n", Shown("Canvas/MainPanel/ChatWindow/Window/Messages"));
            Assert.Null(Program.Find("Canvas/MainPanel/Chat/Alert", TextWriter.Null));

            Run("type Canvas/MainPanel/ChatWindow/Window/Input here", "click Canvas/MainPanel/ChatWindow/Window/Send");
            // The window sends under the device's name. The test waits until the other client has
            // received the message.
            Until(() => received == SystemInfo.deviceName + ": here");
            Assert.EndsWith(SystemInfo.deviceName + ": here\n", Shown("Canvas/MainPanel/ChatWindow/Window/Messages"));

            Run("click Canvas/MainPanel/Chat");
            Assert.Null(Program.Find("Canvas/MainPanel/ChatWindow/Window", TextWriter.Null));
        }

        [Fact]
        public void AMessageSentInABattleReachesTheOtherStart()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play");
            using var other = new SecondStart();
            other.Run("frames 3", "click Canvas/PlayerBar/Play");
            // other.Until polls the second start while stepping this one five frames at a time, so
            // both keep running. It stops once two players are online.
            other.Until(_ => Shown("Canvas/PlayGame/Online") == "Online: <color=white>2</color>", () => Run("frames 5"), "frames 5");
            Run("click Canvas/PlayGame/TeamDeathmatch");
            other.Until(_ => GameMode.instance != null && GameMode.instance.GlobalPlayer != null, () => Run("frames 5"), "frames 5");
            other.Run("click Canvas/PlayGame/TeamDeathmatch");
            other.Until(_ => PhotonNetwork.room.PlayerCount == 2, () => Run("frames 5"), "frames 5");

            // Waits until "show PhotonGame" no longer reports the object as missing.
            other.Until(o => !o.Contains("no object at PhotonGame"), () => Run("frames 5"), "frames 5", "show PhotonGame");
            other.Run("key Return");
            other.Until(_ => bBChatbox.instance.messages.Count > 0, () => Run("frames 5"), "frames 5");
            // The one battle message must be the join notice naming the other player.
            Assert.Equal("[" + PhotonNetwork.otherPlayers.Single() + "] New player connected", bBChatbox.instance.messages.Single());
        }
    }
}
