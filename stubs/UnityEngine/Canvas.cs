// Stand-in for the engine's Canvas: the root of a UI tree and the camera it is drawn for.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }
}
