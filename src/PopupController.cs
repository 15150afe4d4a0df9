using System;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Shows the popups of the current scene on its popup canvas, each from its prefab, newest last.
/// </summary>
public class PopupController
{
    private Transform m_popupCanvas;
    private List<UIPopupBase> m_popups = new List<UIPopupBase>();

    public void SetPopupCanvas(Transform popupCanvas)
    {
        m_popupCanvas = popupCanvas;
    }

    public UIPopupBase DisplayPopup(UIPopupType type, PopupViewDelegate viewDelegate = null)
    {
        var prefab = Resources.Load<GameObject>(string.Format("UI/Popup/UI{0}Popup", type.ToString().Substring(1)));
        var popup = UnityEngine.Object.Instantiate(prefab, m_popupCanvas).GetComponent<UIPopupBase>();
        popup.SetViewDelegate(viewDelegate);
        m_popups.Add(popup);
        popup.EnablePopup();
        return popup;
    }

    public void ClosePopup(UIPopupBase popup)
    {
        if (m_popups.Remove(popup))
        {
            popup.DisablePopup();
            UnityEngine.Object.Destroy(popup.gameObject);
        }
    }

    public void ClearPopups()
    {
        foreach (var popup in m_popups.ToArray())
        {
            if (popup != null)
                ClosePopup(popup);
        }
        m_popups.Clear();
    }

    /// <summary>
    /// Confirm is button 1; the close and cancel buttons, when used, are button 0.
    /// </summary>
    public void DisplayAlertPopup(string title, string desc, PopupViewDelegate viewDelegate = null, bool isUseCloseButton = false, bool isUseCancelButton = false)
    {
        ((UIAlertPopup)DisplayPopup(UIPopupType.kAlert, viewDelegate)).DrawPopup(title, desc, getString("popup_button_ok"), isUseCancelButton ? getString("popup_button_cancel") : string.Empty, isUseCloseButton);
    }

    /// <summary>
    /// An empty cancel text leaves the popup with its confirm button only.
    /// </summary>
    public void DisplayAlertPopup(string title, string desc, string okButtonText, string cancelButtonText, PopupViewDelegate viewDelegate)
    {
        ((UIAlertPopup)DisplayPopup(UIPopupType.kAlert, viewDelegate)).DrawPopup(title, desc, okButtonText, cancelButtonText, false);
    }

    public void DisplayTermsPopup(PopupViewDelegate viewDelegate)
    {
        DisplayPopup(UIPopupType.kTerms, viewDelegate);
    }

    public void DisplayUserBannedPopup()
    {
        displayQuitPopup("popup_desc_USER_HAS_BEEN_BANNED");
    }

    public void DisplayCheatingDetectorPopup()
    {
        displayQuitPopup("popup_desc_cheatingdetected");
    }

    public void DisplayNotEnoughCrystalPopup()
    {
        DisplayAlertPopup(getString("popup_desc_information"), getString("popup_desc_notenoughcrystal"));
    }

    /// <summary>
    /// Shows what is given (when isUseGain) and what is paid (when isUsePay); confirm is button 1.
    /// </summary>
    public void DisplaySellPopup(string title, string desc, bool isUseGain, CostType gainType, double gainValue, bool isUsePay, CostType payType, double payValue, PopupViewDelegate viewDelegate, bool isUseCloseButton = false)
    {
        ((UISellPopup)DisplayPopup(UIPopupType.kSell, viewDelegate)).DrawPopup(title, desc, isUseGain, gainType, gainValue, isUsePay, payType, payValue, isUseCloseButton);
    }

    /// <summary>
    /// Lists the pets summoned; its summon-again button calls summonAgain with the summon id.
    /// </summary>
    public void DisplayGachaResultPopup(List<Pet> results, int summonId, Action<int> summonAgain)
    {
        ((UIGachaResultPopup)DisplayPopup(UIPopupType.kGachaResult)).DrawPopup(results, summonId, summonAgain);
    }

    private void displayQuitPopup(string descKey)
    {
        var viewDelegate = new PopupViewDelegate();
        viewDelegate.ButtonClicked += (index) => CommonLogic.ApplicationQuit();
        DisplayAlertPopup(getString("popup_desc_information"), getString(descKey), viewDelegate);
    }

    private static string getString(string key)
    {
        return TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(key);
    }
}
