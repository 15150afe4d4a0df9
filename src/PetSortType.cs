/// <summary>
/// The fields a list of pets can be sorted on.
/// </summary>
public enum PetSortType
{
    Level,
    Attack,
    Health,
    Symbol,
    Type,
}
