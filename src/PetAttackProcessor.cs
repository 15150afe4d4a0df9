/// <summary>
/// Pet attacks reuse the character attack behaviour with their own animation speed rule.
/// </summary>
public class PetAttackProcessor : CharacterAttackProcessor
{
    public PetAttackProcessor(Creature parent) : base (parent)
    {
    }

    protected override float getAttackAnimationSpeed(float attackDelay, float animationTime)
    {
        // A 1.0 s animation with a 0.5 s delay plays at speed 2.
        return attackDelay < animationTime ? animationTime / attackDelay : 1f;
    }
}
