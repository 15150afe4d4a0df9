/// <summary>
/// A store product's type is the CostType of its reward: 12 grants a passive.
/// </summary>
public enum StoreItemType
{
    kPassiveSkill = 12,
}
