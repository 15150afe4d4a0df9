/*
 * Sets the CanvasScaler scale factor once at Awake to the larger of width/750 and height/1334 (the
 * serialized reference size). For example, a 1080×1920 screen gives max(1.44, 1.439) = 1.44. A
 * CanvasScaler must be on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DSCanvasScaler : MonoBehaviour
{
    private CanvasScaler m_canvasScaler;
    [SerializeField]
    private Vector2 defaultResolution = new Vector2(750f, 1334f);

    void Awake()
    {       
        cashingCanvasComponent();
        autoSetResolution();
    }

    private void cashingCanvasComponent()
    {
        m_canvasScaler = GetComponent<CanvasScaler>();
    }

    private void autoSetResolution()
    {
        float height = Screen.height;
        float width = Screen.width;

        float vResult = height / defaultResolution.y;
        float hResult = width / defaultResolution.x;

        if (hResult > vResult)
        {
            m_canvasScaler.scaleFactor = hResult;
        }
        else
        {
            m_canvasScaler.scaleFactor = vResult;
        }
    }
}
