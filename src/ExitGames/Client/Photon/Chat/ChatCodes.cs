/*
 * Byte codes for the chat protocol. Event codes identify incoming events, operation codes name
 * requests sent to the server, and parameter codes key the values carried with them.
 */
namespace ExitGames.Client.Photon.Chat
{
    public class ChatEventCode
    {
        public const byte ChatMessages = 0;
        public const byte Users = 1;
        public const byte PrivateMessage = 2;
        public const byte FriendsList = 3;
        public const byte StatusUpdate = 4;
        public const byte Subscribe = 5;
        public const byte Unsubscribe = 6;
    }

    public class ChatOperationCode
    {
        /// <summary>
        /// Authenticate sits at 230, apart from the other operation codes, which run from 0 to 7.
        /// </summary>
        public const byte Authenticate = 230;
        public const byte Subscribe = 0;
        public const byte Unsubscribe = 1;
        public const byte Publish = 2;
        public const byte SendPrivate = 3;
        public const byte ChannelHistory = 4;
        public const byte UpdateStatus = 5;
        public const byte AddFriends = 6;
        public const byte RemoveFriends = 7;
    }

    public class ParameterCode
    {
        public const byte ApplicationId = 224;
        public const byte Secret = 221;
        public const byte AppVersion = 220;
        public const byte ClientAuthenticationType = 217;
        public const byte ClientAuthenticationParams = 216;
        public const byte ClientAuthenticationData = 214;
        public const byte Region = 210;
        /// <summary>
        /// Address reuses 230, which does not clash with Authenticate because each class is a
        /// separate code space.
        /// </summary>
        public const byte Address = 230;
        public const byte UserId = 225;
    }
}
