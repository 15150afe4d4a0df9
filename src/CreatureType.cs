/// <summary>
/// Kinds of creature, read from its info; dungeon monsters are kNormalMonster.
/// </summary>
public enum CreatureType
{
    kCharacter,
    kPet,
    kNormalMonster,
    kObject,
    kPetWar,
}
