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

        public SetFacebookIdRequest SetFacebookIdRequest;
        public GetProfileByFacebookIdRequest GetProfileByFacebookIdRequest;

        /// <summary>
        /// A serialized UserProfile that replaces the player's profile on the backend.
        /// </summary>
        public byte[] Profile;
    }
}
