// Stand-in for the engine's AudioClip: a blank placeholder, since nothing is played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
