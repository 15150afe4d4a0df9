/// <summary>
/// Run state of a pet-war creature: both sides run at each other as the user's creatures do.
/// </summary>
public class PetWarCreatureRunProcessor : UserCreatureRunProcessor
{
    public PetWarCreatureRunProcessor(Creature parent) : base(parent)
    {
    }
}
