/*
 * On Awake, moves this object's Camera to x 0 and z -500, and sets its height by comparing the
 * screen's height-to-width ratio with the default resolution's ratio. Screens no taller than the
 * default ratio get defaultPositionY. Taller ones are lowered by adjustPositionY times the ratio
 * excess; for example, 1125×2436 gives 2.165 against 1.779, an excess of 0.387, so y ≈ 4.5 − 2.98
 * ≈ 1.52.
 */
using PelbeLor.Library;
using UnityEngine;

public class CameraAutoSetResolution : MonoBehaviour
{
    Camera m_camera;

    [SerializeField]
    Vector2 defaultResolution = new Vector2(750f, 1334f);
    [SerializeField]
    float defaultPositionY = 4.5f;
    [SerializeField]
    float adjustPositionY = 7.7f;
    [SerializeField]
    float defaultSize = 6f;
    [SerializeField]
    float defaultViewportRectPositionY = 0.61f;

	void Awake ()
    {
        cashingCameraComponent();
        autoSetResolution();
    }

    void cashingCameraComponent()
    {
        m_camera = GetComponent<Camera>();
    }

    void autoSetResolution()
    {
        float screenHeight = Screen.height;
        float screenWidth = Screen.width;

        float screenRate = screenHeight / screenWidth;
        float defaultResolutionRate = defaultResolution.y / defaultResolution.x;

        if(screenRate > defaultResolutionRate)
        {
            float adjustValue = adjustPositionY * (screenRate - defaultResolutionRate);
            m_camera.transform.position = new Vector3(0f, defaultPositionY - adjustValue, -500f);
        }
        else
        {
            m_camera.transform.position = new Vector3(0f, defaultPositionY, -500f);
        }
    }
}
