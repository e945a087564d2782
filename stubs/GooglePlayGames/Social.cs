// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms) as Google Play Games backs it:
// the device has one local user, whom Authenticate signs in at once; a new start (Engine.Reset) begins signed out.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool, string> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser _localUser = new LocalUser();

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return _localUser; }
        }

        internal static void SignOut()
        {
            _localUser.authenticated = false;
        }

        private class LocalUser : SocialPlatforms.ILocalUser
        {
            /// <summary>
            /// The device's id, so the same user signs in on every start.
            /// </summary>
            public string id
            {
                get { return SystemInfo.deviceUniqueIdentifier; }
            }

            public string userName
            {
                get { return Environment.UserName; }
            }

            public bool authenticated { get; set; }

            public void Authenticate(Action<bool, string> callback)
            {
                authenticated = true;
                callback(true, null);
            }
        }
    }
}
