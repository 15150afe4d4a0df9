// Stand-in for the engine's Input: no touches arrive here.
namespace UnityEngine
{
    public static class Input
    {
        public static bool multiTouchEnabled = true;
    }
}
