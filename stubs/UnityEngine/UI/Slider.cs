// Stand-in for the engine's UI Slider: holds its value.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        public float value;
    }
}
