// Stand-in for the engine's CanvasScaler: the resolution a canvas is laid out for.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float scaleFactor = 1f;
    }
}
