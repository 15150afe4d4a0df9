/// <summary>
/// Stats that buffs can raise; Max comes after the last stat, so its value is their count, 12.
/// </summary>
public enum CreatureStatType
{
    Attack,
    MaxHealth,
    AttackSpeed,
    AttackDelay,
    AttackRange,
    MoveSpeed,
    CriticalChance,
    CriticalDamage,
    AttackPowerRateForHammer,
    AttackPowerRateForSword,
    AttackPowerRateForBow,
    AttackPowerRateForWand,
    Max,
}
