// Stand-in for the engine's UI Text: holds the string it would show.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }
}
