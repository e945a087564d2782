namespace DraviBex.SharedLogicBase
{
    /// <summary>
    /// The shared game logic over one player's profile: the same modules run on the client and on the backend.
    /// </summary>
    public interface ISharedLogic
    {
        /// <summary>
        /// The module of type T, made once and kept for this logic.
        /// </summary>
        T GetModule<T>() where T : SharedLogicModule, new();

        /// <summary>
        /// The profile as bytes of DraviBex.UniversalSerializer.Serializer, readable as UserProfile.
        /// </summary>
        byte[] SerializedState { get; }

        /// <summary>
        /// The time that the command being run was given at (UTC).
        /// </summary>
        System.DateTime Now { get; }
    }
}
