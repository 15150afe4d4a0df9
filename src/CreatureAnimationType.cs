/// <summary>
/// Clips a creature's renderer plays; its hit reaction replays kIdle from the start.
/// </summary>
public enum CreatureAnimationType
{
    kIdle,
    kRun,
    kAttack,
    kSkill,
    kCriticalAttack,
    kDie,
}
