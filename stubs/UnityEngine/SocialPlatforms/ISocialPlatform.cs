// Stand-in for the engine's ISocialPlatform.
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}
