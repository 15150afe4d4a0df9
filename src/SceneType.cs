/// <summary>
/// kLogoScene is 0, the value of an unset SceneType.
/// </summary>
public enum SceneType
{
    kLogoScene,
    kGame,
    kChangeData,
    kRefreshGame,
}
