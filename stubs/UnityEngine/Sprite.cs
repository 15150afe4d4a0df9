// Stand-in for the engine's Sprite: a blank placeholder, since nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
