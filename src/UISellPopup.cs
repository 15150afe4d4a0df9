/*
 * Shows a confirmation with a title, a text, an optional gain and an optional price, each amount
 * formatted for its currency type. OK reports the right button and cancel the left, both closing
 * the popup first through buttonClickEvent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks to confirm a trade: what is given and what it costs.
/// </summary>
public class UISellPopup : UIPopupBase
{
    [SerializeField]
    private Text m_textTitle;
    [SerializeField]
    private Text m_textDescription;
    [SerializeField]
    private Text m_textGain;
    [SerializeField]
    private Text m_textPay;
    [SerializeField]
    private GameObject m_objectCloseButton;

    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kSell;
    }

    public void DrawPopup(string title, string desc, bool isUseGain, CostType gainType, double gainValue, bool isUsePay, CostType payType, double payValue, bool isUseCloseButton)
    {
        m_textTitle.text = title;
        m_textDescription.text = desc;
        m_textGain.gameObject.SetActive(isUseGain);
        // Both amounts are formatted even while their texts are hidden; the gain carries a plus
        // sign, the price does not.
        m_textGain.text = "+" + CommonLogic.ConvertScalingNumber(gainValue, gainType);
        m_textPay.gameObject.SetActive(isUsePay);
        m_textPay.text = CommonLogic.ConvertScalingNumber(payValue, payType);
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
