// Stand-in for the engine's default social platform: there is no account here, so sign-in answers false.
using System;

namespace UnityEngine.SocialPlatforms
{
    public class LocalPlatform : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }
    }
}
