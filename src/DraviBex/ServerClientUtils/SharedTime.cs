using System;
using UnityEngine;

namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// The time that the client shares with the server, in UTC, so it compares with the server's Unix timestamps.
    /// </summary>
    public class SharedTime : ITimeProvider
    {
        /// <summary>
        /// The backend runs on this machine, so its clock is the local UTC clock (DateTimeKind.Utc), read when this
        /// clock is made and then advanced by the engine's real time since start-up.
        /// </summary>
        private readonly DateTime _startUp = DateTime.UtcNow.AddSeconds(-Time.realtimeSinceStartup);

        public DateTime Now
        {
            get { return _startUp.AddSeconds(Time.realtimeSinceStartup); }
        }
    }
}
