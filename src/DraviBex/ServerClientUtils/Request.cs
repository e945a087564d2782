using System;

namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// What a request carries to the backend; RequestQueue sets the player id.
    /// </summary>
    public class Request
    {
        public Guid PlayerId;

        /// <summary>
        /// Serialized CommandContainers, run by the backend in this order.
        /// </summary>
        public byte[][] Commands;
    }
}
