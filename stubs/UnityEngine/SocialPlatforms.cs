// Stand-in for UnityEngine.SocialPlatforms: the local user a social platform signs in.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        /// <summary>Signs the player in; the callback gets whether it worked.</summary>
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    /// <summary>A local player who signs in at once whenever asked.</summary>
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null)
                callback(true);
        }

        internal void SignOut()
        {
            authenticated = false;
        }
    }
}
