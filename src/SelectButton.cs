/// <summary>
/// Popup button indexes: the left (cancel) button is 0 and the right (confirm) button is 1.
/// </summary>
public enum SelectButton
{
    kLeft = 0,
    kRight = 1,
}
