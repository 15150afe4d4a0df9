/// <summary>
/// A pet's renderer, from the prefab Pet/(id); pet-war creatures use it too.
/// </summary>
public class PetRenderer : CreatureRenderer
{
    public PetRenderer(int id) : base(id)
    {
        loadPrefab("Pet/" + id);
    }

    protected override void initializeAnimation()
    {
        setAnimationLength(CreatureAnimationType.kIdle, 1.0f);
        setAnimationLength(CreatureAnimationType.kRun, 0.6f);
        setAnimationLength(CreatureAnimationType.kAttack, 0.5f);
        setAnimationLength(CreatureAnimationType.kDie, 1.0f);
    }
}
