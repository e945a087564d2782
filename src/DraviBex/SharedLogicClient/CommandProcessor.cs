using System.Collections.Generic;
using DraviBex.SaveSystem;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogic;
using DraviBex.SharedLogicBase;
using DraviBex.UniversalSerializer;
using UnityDI;
using UnityEngine;

namespace DraviBex.SharedLogicClient
{
    /// <summary>
    /// Runs each shared command on the player's profile at once, saves the profile, and hands the command to the
    /// backend, which runs it on its own copy. Commands the backend has not taken yet stay in the log, which is
    /// saved too and sent again after a restart.
    /// </summary>
    public class CommandProcessor : MonoBehaviour
    {
        private const string ProfileKey = "UserProfile";
        private const string CommandsLogKey = "CommandsLog";
        private const string ExecuteCommandsRequest = "ExecuteCommands";

        [Dependency]
        private IStorage _storage;

        [Dependency]
        private RequestQueue _requestQueue;

        [Dependency]
        private Definitions _definitions;

        [Dependency]
        private ITimeProvider _time;

        private GameSharedLogic _sharedLogic;
        private List<byte[]> _commandsLog;

        /// <summary>
        /// Set when the profile is being replaced; from then on no command runs until the game starts again.
        /// </summary>
        public bool BlockedUntilGameRestart { get; set; }

        public ISharedLogic SharedLogic
        {
            get { return _sharedLogic; }
        }

        private void Awake()
        {
            var profile = _storage.Read(ProfileKey);
            _sharedLogic = new GameSharedLogic(profile == null ? new UserProfile() : Serializer.Deserialize<UserProfile>(profile), _definitions);
            var log = _storage.Read(CommandsLogKey);
            _commandsLog = log == null ? new List<byte[]>() : Serializer.Deserialize<List<byte[]>>(log);
            foreach (var command in _commandsLog.ToArray())
            {
                Send(command);
            }
        }

        /// <summary>
        /// Runs the command in commandData (a serialized CommandContainer) and gives its result as T. The command is
        /// stamped with the shared time first, and sent so, for the backend to run it at the same time.
        /// </summary>
        public T ExecuteCommand<T>(byte[] commandData)
        {
            if (BlockedUntilGameRestart)
            {
                Debug.LogWarning("CommandProcessor: blocked until the game restarts, command dropped");
                return default(T);
            }
            var container = Serializer.Deserialize<CommandContainer>(commandData);
            container.Time = _time.Now.Ticks;
            commandData = Serializer.Serialize(container);
            var result = _sharedLogic.Execute(container);
            _commandsLog.Add(commandData);
            _storage.Write(ProfileKey, _sharedLogic.SerializedState);
            SaveLog();
            Send(commandData);
            return result == null ? default(T) : (T)result;
        }

        /// <summary>
        /// Forgets the commands the backend has not taken yet, and drops the requests still waiting in the queue.
        /// </summary>
        public void WipeCommandsLogAndRequestsInQueue()
        {
            _commandsLog.Clear();
            SaveLog();
            _requestQueue.Clear();
        }

        /// <summary>
        /// Saves profile as the one that the next start loads; the running game goes on with its own.
        /// </summary>
        public void SaveProfileForNextStart(UserProfile profile)
        {
            _storage.Write(ProfileKey, Serializer.Serialize(profile));
        }

        private void Send(byte[] commandData)
        {
            _requestQueue.SendRequest(ExecuteCommandsRequest, new Request { Commands = new[] { commandData } }, (response, data) =>
            {
                if (response.Error != null)
                {
                    Debug.LogError("CommandProcessor: the backend refused a command: " + response.Error);
                    return;
                }
                _commandsLog.Remove(commandData);
                SaveLog();
            });
        }

        private void SaveLog()
        {
            _storage.Write(CommandsLogKey, Serializer.Serialize(_commandsLog));
        }
    }
}
