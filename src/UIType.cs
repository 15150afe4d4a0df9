/// <summary>
/// Keys for a scene's UIs in the Scene table and GetUI.
/// </summary>
public enum UIType
{
    kGame,
}
