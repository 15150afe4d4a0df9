/// <summary>
/// The confirm button's index.
/// </summary>
public enum PopupButtonType
{
    kOk = 1,
}
