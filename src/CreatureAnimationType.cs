public enum CreatureAnimationType
{
    kIdle,
    kRun,
    kAttack,
    kCriticalAttack,
    kSkill,
    kDie,
}
