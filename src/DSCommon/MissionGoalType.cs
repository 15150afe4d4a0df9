/*
 * Mission goals whose counts DailyMissionManager adds to and keeps in save data.
 */
namespace DSCommon
{
    public enum MissionGoalType
    {
        kAddSoulStone,
        kAddHammer,
        kAddSword,
        kAddBow,
        kAddWand,
        kPurchaseTreasure,
    }
}
