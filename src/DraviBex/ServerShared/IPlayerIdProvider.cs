using System;

namespace DraviBex.ServerShared
{
    /// <summary>
    /// Gives the id under which the backend knows this player.
    /// </summary>
    public interface IPlayerIdProvider
    {
        Guid PlayerId { get; }
    }
}
