/// <summary>
/// Four values, kNormalDungeonLevel through kCharacterLevel, numbered 0 to 3 in declaration order.
/// </summary>
public enum OpenType
{
    kNormalDungeonLevel,
    kReincarnationCount,
    kCrystal,
    kCharacterLevel,
}
