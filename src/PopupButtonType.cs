/// <summary>
/// The confirm button's index is 1, as in the other popups' index == 1.
/// </summary>
public enum PopupButtonType
{
    kOk = 1,
}
