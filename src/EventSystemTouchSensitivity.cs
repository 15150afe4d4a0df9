using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventSystemTouchSensitivity : MonoBehaviour
{
    [SerializeField]
    private float dragThresholdCM = 0.5f; // Inch to Cm : 1:2.54

    private const float inchToCm = 2.54f;

    private EventSystem eventSystem;

    private void SetDragThreshold()
    {
        eventSystem = GetComponent<EventSystem>();
        if (eventSystem != null && Screen.dpi > 0)
        {
            // Converts the drag threshold from centimetres to pixels using the screen DPI. When
            // Screen.dpi reports 0 the event system keeps its own threshold.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }

    void Awake()
    {
        SetDragThreshold();
    }
}
