// Stand-in for the engine's UI ScrollRect: its content, scroll positions and the event raised when they change.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
        float m_horizontal;
        float m_vertical = 1f;

        public float horizontalNormalizedPosition
        {
            get { return m_horizontal; }
            set { m_horizontal = value; onValueChanged.Invoke(new Vector2(m_horizontal, m_vertical)); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_vertical; }
            set { m_vertical = value; onValueChanged.Invoke(new Vector2(m_horizontal, m_vertical)); }
        }

        public void StopMovement()
        {
        }
    }
}
