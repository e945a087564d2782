// Stands in for the game's backend server, in process: it keeps each player's profile in a folder and runs the shared
// commands that the client sends on its own copy, with the game's shared logic, which the start hands it (the real
// backend runs the same shared logic as the client).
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
            if (name != "ExecuteCommands")
            {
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

        public class CommandsRequest
        {
            public Guid PlayerId;
            public byte[][] Commands;
        }

        public class Answer
        {
            public string Error;
            public byte[] Data;
        }
    }
}
