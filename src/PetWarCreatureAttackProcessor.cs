/// <summary>
/// Attack state of a pet-war creature: a pet's attack, on whichever side it fights.
/// </summary>
public class PetWarCreatureAttackProcessor : PetAttackProcessor
{
    public PetWarCreatureAttackProcessor(Creature parent) : base(parent)
    {
    }
}
