using System;

namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// The source of the current time that the game's rules go by.
    /// </summary>
    public interface ITimeProvider
    {
        DateTime Now { get; }
    }
}
