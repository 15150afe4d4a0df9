/// <summary>
/// The terms of service; accepting them is button 1.
/// </summary>
public class UITermsPopup : UIPopupBase
{
    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kTerms;
    }

    public void OkayButtonClicked()
    {
        buttonClickEvent(1, true);
    }
}
