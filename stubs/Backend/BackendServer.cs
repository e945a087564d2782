// Stands in for the game's backend server, in process: it keeps each player's profile in a folder and runs the shared
// commands that the client sends on its own copy, with the game's shared logic, which the start hands it (the real
// backend runs the same shared logic as the client). It also links a player to his social account id (Google Play),
// finds the profile linked to an id, and replaces a player's profile with one that the client sends.
using System;
using System.IO;
using MessagePack;
using MessagePack.Resolvers;

namespace Backend
{
    public static class BackendServer
    {
        private static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);

        /// <summary>
        /// The folder that holds the profiles, one file per player id.
        /// </summary>
        public static string DataPath;

        /// <summary>
        /// Runs one serialized command on a serialized profile (null for a new player) and gives the profile after it.
        /// </summary>
        public static Func<byte[], byte[], byte[]> RunCommand;

        /// <summary>
        /// Carries out a request and gives the serialized answer (Error, Data).
        /// </summary>
        public static byte[] Handle(string name, byte[] requestData)
        {
            var request = MessagePackSerializer.Deserialize<CommandsRequest>(requestData, Options);
            var answer = new Answer();
            switch (name)
            {
                case "SetFacebookId":
                    var holder = LinkedPlayer(request.SetFacebookIdRequest.FacebookId);
                    var taken = holder != null && holder != request.PlayerId && !request.SetFacebookIdRequest.Forced;
                    if (!taken)
                    {
                        Directory.CreateDirectory(Path.Combine(DataPath, "links"));
                        File.WriteAllText(LinkFile(request.SetFacebookIdRequest.FacebookId), request.PlayerId.ToString());
                    }
                    answer.Data = MessagePackSerializer.Serialize(new LinkAnswer { Success = !taken, NewPlayerId = taken ? holder.ToString() : null }, Options);
                    return MessagePackSerializer.Serialize(answer, Options);
                case "GetProfileByFacebookId":
                    var id = request.GetProfileByFacebookIdRequest.FacebookId;
                    var linked = LinkedPlayer(id);
                    var profile = linked == null ? null : GetProfile(linked.Value);
                    answer.Data = MessagePackSerializer.Serialize(new ProfileAnswer { ResultCode = profile == null ? 1 : 0, Profile = profile, FacebookId = id }, Options);
                    return MessagePackSerializer.Serialize(answer, Options);
                case "ReplaceProfile":
                    Directory.CreateDirectory(DataPath);
                    File.WriteAllBytes(ProfileFile(request.PlayerId), request.Profile);
                    return MessagePackSerializer.Serialize(answer, Options);
                case "ExecuteCommands":
                    break;
                default:
                    answer.Error = "Unknown request " + name;
                    return MessagePackSerializer.Serialize(answer, Options);
            }
            try
            {
                var profile = GetProfile(request.PlayerId);
                foreach (var command in request.Commands)
                {
                    profile = RunCommand(profile, command);
                }
                Directory.CreateDirectory(DataPath);
                File.WriteAllBytes(ProfileFile(request.PlayerId), profile);
            }
            catch (Exception e)
            {
                answer.Error = e.Message;
            }
            return MessagePackSerializer.Serialize(answer, Options);
        }

        /// <summary>
        /// The backend's copy of the player's profile, or null for a player it does not know.
        /// </summary>
        internal static byte[] GetProfile(Guid playerId)
        {
            var file = ProfileFile(playerId);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        private static string ProfileFile(Guid playerId)
        {
            return Path.Combine(DataPath, playerId.ToString("N") + ".profile");
        }

        /// <summary>
        /// The player linked to the social account id, or null.
        /// </summary>
        private static Guid? LinkedPlayer(string facebookId)
        {
            var file = LinkFile(facebookId);
            return File.Exists(file) ? new Guid(File.ReadAllText(file)) : (Guid?)null;
        }

        private static string LinkFile(string facebookId)
        {
            return Path.Combine(DataPath, "links", Convert.ToHexString(System.Text.Encoding.UTF8.GetBytes(facebookId)));
        }

        public class CommandsRequest
        {
            public Guid PlayerId;
            public byte[][] Commands;
            public LinkRequest SetFacebookIdRequest;
            public LinkRequest GetProfileByFacebookIdRequest;
            public byte[] Profile;
        }

        public class LinkRequest
        {
            public string FacebookId;
            public bool Forced;
        }

        public class LinkAnswer
        {
            public bool Success;
            public string NewPlayerId;
        }

        /// <summary>
        /// ResultCode: 0 when found, 1 when no profile is linked to the id.
        /// </summary>
        public class ProfileAnswer
        {
            public int ResultCode;
            public byte[] Profile;
            public string FacebookId;
        }

        public class Answer
        {
            public string Error;
            public byte[] Data;
        }
    }
}
