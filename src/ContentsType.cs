/// <summary>
/// Distinguishes two kinds of content: monster attack and pet war.
/// </summary>
public enum ContentsType
{
    kMonsterAttack,
    kPetWar,
}
