using UnityEngine;

/// <summary>
/// A popup on the screen: clicking one of its buttons closes it and tells its delegate which.
/// </summary>
public class PopupView : MonoBehaviour
{
    public PopupViewDelegate viewDelegate;

    public void ClickButton(int index)
    {
        Destroy(gameObject);
        if (viewDelegate != null)
            viewDelegate.OnButtonClicked(index);
    }
}
