using System;
using System.Collections.Generic;
using DraviBex.SharedLogic;
using DraviBex.UniversalSerializer;
using S;

namespace DraviBex.SharedLogicBase
{
    /// <summary>
    /// The shared logic over one profile. The client runs each command here first; the backend runs the same
    /// command on its own copy, so both copies agree.
    /// </summary>
    public class GameSharedLogic : ISharedLogic
    {
        private readonly UserProfile _profile;
        private readonly Definitions _definitions;
        private readonly Dictionary<Type, SharedLogicModule> _modules = new Dictionary<Type, SharedLogicModule>();

        public GameSharedLogic(UserProfile profile, Definitions definitions)
        {
            _profile = profile;
            _definitions = definitions;
        }

        public byte[] SerializedState
        {
            get { return Serializer.Serialize(_profile); }
        }

        public DateTime Now { get; private set; }

        public T GetModule<T>() where T : SharedLogicModule, new()
        {
            SharedLogicModule module;
            if (!_modules.TryGetValue(typeof(T), out module))
            {
                module = new T();
                module.Attach(_profile, this, _definitions);
                _modules[typeof(T)] = module;
            }
            return (T)module;
        }

        /// <summary>
        /// Runs one serialized command on a serialized profile (null for a new player) and gives the profile after
        /// it: the backend's side of the shared logic.
        /// </summary>
        public static byte[] Run(byte[] state, byte[] commandData, Definitions definitions)
        {
            var logic = new GameSharedLogic(state == null ? new UserProfile() : Serializer.Deserialize<UserProfile>(state), definitions);
            logic.Execute(Serializer.Deserialize<CommandContainer>(commandData));
            return logic.SerializedState;
        }

        /// <summary>
        /// Runs the command that the container holds at the time it carries: its id picks the argument type.
        /// </summary>
        public object Execute(CommandContainer container)
        {
            Now = new DateTime(container.Time, DateTimeKind.Utc);
            Type type;
            if (!SharedCommands.Types.TryGetValue(container.CommandId, out type))
            {
                throw new ArgumentException("Unknown shared command id " + container.CommandId);
            }
            var command = (ISharedCommand)Serializer.Deserialize(type, container.CommandData);
            return command.Execute(this);
        }
    }
}
