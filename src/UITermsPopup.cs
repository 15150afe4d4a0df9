/*
 * Shows the terms popup, whose title is read from the string bag each time it is enabled; its only
 * button closes it and reports the right button.
 */
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The terms of service; accepting them is button 1.
/// </summary>
public class UITermsPopup : UIPopupBase
{
    [SerializeField]
    private Text m_textTitle;

    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kTerms;
    }

    public override void EnablePopup()
    {
        m_textTitle.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_terms");
    }

    public void OkayButtonClicked()
    {
        buttonClickEvent((int)SelectButton.kRight, true);
    }
}
