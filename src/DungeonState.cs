/// <summary>
/// A dungeon starts at kStop; the manager updates it only in kPlay.
/// </summary>
public enum DungeonState
{
    kStop,
    kPlay,
}
