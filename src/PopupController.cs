using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the popups of the current scene on its popup canvas.
/// </summary>
public class PopupController
{
    private Transform m_popupCanvas;

    public void SetPopupCanvas(Transform popupCanvas)
    {
        m_popupCanvas = popupCanvas;
    }

    /// <summary>
    /// An alert with a title and a message, as an object holding both texts.
    /// </summary>
    public void DisplayAlertPopup(string title, string desc)
    {
        var popup = new GameObject("AlertPopup");
        if (m_popupCanvas != null)
            popup.transform.SetParent(m_popupCanvas, false);

        var titleObject = new GameObject("Title");
        titleObject.transform.SetParent(popup.transform, false);
        titleObject.AddComponent<Text>().text = title;

        var descObject = new GameObject("Desc");
        descObject.transform.SetParent(popup.transform, false);
        descObject.AddComponent<Text>().text = desc;
    }
}
