using System;

namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// The time that the client shares with the server, in UTC, so it compares with the server's Unix timestamps.
    /// </summary>
    public class SharedTime : ITimeProvider
    {
        /// <summary>
        /// The backend runs on this machine, so its clock is the local UTC clock (DateTimeKind.Utc).
        /// </summary>
        public DateTime Now
        {
            get { return DateTime.UtcNow; }
        }
    }
}
