/// <summary>
/// The kind of player a PlayerInfo describes: user, pet or dungeon enemy.
/// </summary>
public enum PlayerType
{
    kUser,
    kPet,
    kNormalDungeonEnemy,
    kGoldDungeonEnemy,
}
