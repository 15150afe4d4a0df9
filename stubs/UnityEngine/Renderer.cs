// Stand-in for the engine's Renderer: the sorting layer an object would be drawn in.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
}
