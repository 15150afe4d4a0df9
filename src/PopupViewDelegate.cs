using System;

/// <summary>
/// What a popup does when one of its buttons is clicked; the index tells which button.
/// </summary>
public class PopupViewDelegate
{
    public event Action<int> ButtonClicked;

    public void OnButtonClicked(int index)
    {
        if (ButtonClicked != null)
            ButtonClicked(index);
    }
}
