using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the popups of the current scene on its popup canvas: each is an object named after its
/// kind, holding its texts and a PopupView for its buttons.
/// </summary>
public class PopupController
{
    private Transform m_popupCanvas;
    private List<GameObject> m_popups = new List<GameObject>();

    public void SetPopupCanvas(Transform popupCanvas)
    {
        m_popupCanvas = popupCanvas;
    }

    public void DisplayAlertPopup(string title, string desc, PopupViewDelegate viewDelegate = null, bool isUseCloseButton = false)
    {
        display("AlertPopup", viewDelegate, title, desc);
    }

    public void DisplayAlertPopup(string title, string desc, string okButtonText, string cancelButtonText, PopupViewDelegate viewDelegate)
    {
        display("AlertPopup", viewDelegate, title, desc, okButtonText, cancelButtonText);
    }

    public void DisplayTermsPopup(PopupViewDelegate viewDelegate)
    {
        display("TermsPopup", viewDelegate);
    }

    public void DisplayUserBannedPopup()
    {
        display("UserBannedPopup", null, LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_USER_HAS_BEEN_BANNED"));
    }

    public void DisplayCheatingDetectorPopup()
    {
        display("CheatingDetectorPopup", null);
    }

    public void ClearPopups()
    {
        foreach (var popup in m_popups)
        {
            if (popup != null)
                Object.Destroy(popup);
        }
        m_popups.Clear();
    }

    private void display(string kind, PopupViewDelegate viewDelegate, params string[] texts)
    {
        var popup = new GameObject(kind);
        if (m_popupCanvas != null)
            popup.transform.SetParent(m_popupCanvas, false);
        popup.AddComponent<PopupView>().viewDelegate = viewDelegate;

        for (int i = 0; i < texts.Length; ++i)
        {
            var text = new GameObject("Text" + i);
            text.transform.SetParent(popup.transform, false);
            text.AddComponent<Text>().text = texts[i];
        }
        m_popups.Add(popup);
    }
}
