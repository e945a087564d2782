using System;

namespace DraviBex.SaveSystem
{
    /// <summary>
    /// A persistent store of byte values by key, kept between runs of the game.
    /// </summary>
    public interface IStorage : IDisposable
    {
        /// <summary>
        /// The value last written under key, or null when nothing is stored under it.
        /// </summary>
        byte[] Read(string key);

        /// <summary>
        /// Stores value under key, replacing what was there.
        /// </summary>
        void Write(string key, byte[] value);
    }
}
