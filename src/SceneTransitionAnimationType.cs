/// <summary>
/// Transition looks; kBasic is 0 and the default value.
/// </summary>
public enum SceneTransitionAnimationType
{
    kBasic,
    kFadeInOut,
    kFadeInOutBlack,
}
