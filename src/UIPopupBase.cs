using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// A popup on the popup canvas. Its buttons end in buttonClickEvent, which closes it when asked
/// and then tells the delegate which button (1 confirms, 0 cancels or closes).
/// </summary>
public abstract class UIPopupBase : MonoBehaviour
{
    private PopupViewDelegate m_viewDelegate;

    public abstract UIPopupType GetPopupType();

    public virtual void EnablePopup()
    {
    }

    public virtual void DisablePopup()
    {
    }

    public void SetViewDelegate(PopupViewDelegate viewDelegate)
    {
        m_viewDelegate = viewDelegate;
    }

    protected void buttonClickEvent(int index, bool isClose)
    {
        if (isClose)
        {
            TMonoSingleton<UIManager>.Instance.PopupController.ClosePopup(this);
        }
        if (m_viewDelegate != null)
        {
            m_viewDelegate.OnButtonClicked(index);
        }
    }
}
