/*
 * On Awake, sets the CanvasScaler reference resolution from the screen's height-to-width ratio.
 * Screens taller than the default keep width 750, and the height becomes 750 × screen ratio.
 * CameraRatio stores the screen ratio over the default; for example, 1125×2436 gives a 750×1624
 * reference and about 1.217. Other screens get the default resolution and a ratio of 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasAutoSetResolution : MonoBehaviour
{
    CanvasScaler m_canvasScaler;

    [SerializeField]
    Vector2 defaultResolution = new Vector2(750f, 1334f);

    /// <summary>
    /// Static, so other code can read the last computed ratio without a reference to this
    /// component.
    /// </summary>
    public static float CameraRatio;
	
	void Awake ()
    {
        cashingCanvasComponent();
        autoSetResolution();
	}

    void cashingCanvasComponent()
    {
        m_canvasScaler = GetComponent<CanvasScaler>();
    }

    void autoSetResolution()
    {
        float screenHeight = Screen.height;
        float screenWidth = Screen.width;

        float screenRate = screenHeight / screenWidth;
        float defaultResolutionRate = defaultResolution.y / defaultResolution.x;

        if (screenRate > defaultResolutionRate)
        {
            CameraRatio = screenRate / defaultResolutionRate;
            m_canvasScaler.referenceResolution = new Vector2(defaultResolution.x, (defaultResolution.y / defaultResolutionRate) * screenRate);
        }
        else
        {
            CameraRatio = 1f;
            m_canvasScaler.referenceResolution = defaultResolution;
        }
    }
}
