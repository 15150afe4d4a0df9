/// <summary>
/// States a creature's controller switches between; hp reaching zero starts kDying.
/// </summary>
public enum CreatureState
{
    kIdle,
    kIdleRun,
    kRun,
    kBattleIdle,
    kAttack,
    kSkill,
    kDying,
    kDie,
}
