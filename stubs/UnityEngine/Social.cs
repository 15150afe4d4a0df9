// Stand-in for the engine's Social: the local user of the active social platform.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active = new LocalPlatform();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}
