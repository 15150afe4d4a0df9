/// <summary>
/// Values are stored in data tables and save data. Fixed by the code: kGold = 1, kCrystal = 2,
/// kGoldenKey = 3 (post reward codes), kPassive = 12 (store product type 12 grants a passive) and
/// kSkipADTicket = 13 (item store type 13: a plain counted reward with no sprite).
/// </summary>
public enum CostType
{
    kInvalid = 0,
    kGold = 1,
    kCrystal = 2,
    kGoldenKey = 3,
    kSoulStone = 4,
    kHammer = 5,
    kSword = 6,
    kBow = 7,
    kWand = 8,
    kReviveTicket = 9,
    kCash = 10,
    kPet = 11,
    kPassive = 12,
    kSkipADTicket = 13,
    kTreasure = 14,
    kGradeUpStonePackage = 15,
    kViewAD = 16,
}
