/// <summary>
/// Popup button indexes: the right (confirm) button is 1, as in the other popups' index == 1.
/// </summary>
public enum SelectButton
{
    kLeft = 0,
    kRight = 1,
}
