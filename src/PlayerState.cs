/// <summary>
/// States of a player; the enter processor moves it to play.
/// </summary>
public enum PlayerState
{
    kEnter,
    kPlay,
}
