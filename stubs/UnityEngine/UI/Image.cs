// Stand-in for the engine's UI Image: holds the sprite it would show.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
        }
    }
}
