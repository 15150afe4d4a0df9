/*
 * Dungeon kinds, each with at most one Dungeon in the manager; kSize follows the last kind and
 * equals their count, 11.
 */
namespace DSCommon
{
    public enum DungeonType
    {
        kNone,
        kNormal,
        kGold,
        kSoulStone,
        kHammer,
        kSword,
        kBow,
        kWand,
        kPet,
        kEvent,
        kMonsterAttack,
        kSize,
    }
}
