/*
 * Fills an alert with caller-given texts and reports which button closed it. DrawPopup sets the
 * four texts and which optional buttons show; OK and cancel both close the popup through
 * buttonClickEvent, then pass the right or left button index to the delegate.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAlertPopup : UIPopupBase
{
    [SerializeField]
    private Text m_textTitle;
    [SerializeField]
    private Text m_textDescription;
    [SerializeField]
    private Text m_textOkButton;
    [SerializeField]
    private Text m_textCancelButton;
    [SerializeField]
    private GameObject m_objectCancelButton;
    [SerializeField]
    private GameObject m_objectCloseButton;

    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kAlert;
    }

    public void DrawPopup(string title, string desc, string okButtonText, string cancelButtonText, bool isUseCloseButton)
    {
        m_textTitle.text = title;
        m_textDescription.text = desc;
        m_textOkButton.text = okButtonText;
        m_textCancelButton.text = cancelButtonText;
        // A null or empty cancel text hides the cancel button, leaving OK alone.
        m_objectCancelButton.SetActive(!string.IsNullOrEmpty(cancelButtonText));
        m_objectCloseButton.SetActive(isUseCloseButton);
    }

    public void OkayButtonClicked()
    {
        buttonClickEvent((int)SelectButton.kRight, true);
    }

    public void CancelButtonClicked()
    {
        buttonClickEvent((int)SelectButton.kLeft, true);
    }
}
