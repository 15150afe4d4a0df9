// Stand-in for the engine's EventSystem: the drag threshold of pointer input; no input arrives here.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public int pixelDragThreshold = 10;
    }
}
