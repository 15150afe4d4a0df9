/// <summary>
/// Tells whether an entry is a pet or still an egg.
/// </summary>
public enum PetType
{
    kPet,
    kEgg,
}
