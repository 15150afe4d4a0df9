/// <summary>
/// Store ids in the store table. 1 and 2 are fixed by the normal and item stores; 3 (buff) and 4
/// (crystal) are used as plain numbers by their stores, so the treasure store comes next.
/// </summary>
public enum StoreType
{
    kIngame = 1,
    kItem = 2,
    kTreasure = 5,
}
