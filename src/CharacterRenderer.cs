/// <summary>
/// A hero's renderer, from the prefab Character/(id).
/// </summary>
public class CharacterRenderer : CreatureRenderer
{
    public CharacterRenderer(int id) : base(id)
    {
        // The prefab is found by id alone, so each hero id needs a prefab named with that number
        // under Character.
        loadPrefab("Character/" + id);
    }

    protected override void initializeAnimation()
    {
        // Lengths are fixed for every hero, whatever the prefab; attack and critical attack share
        // one value.
        setAnimationLength(CreatureAnimationType.kIdle, 1.0f);
        setAnimationLength(CreatureAnimationType.kRun, 0.6f);
        setAnimationLength(CreatureAnimationType.kAttack, 0.5f);
        setAnimationLength(CreatureAnimationType.kCriticalAttack, 0.5f);
        setAnimationLength(CreatureAnimationType.kSkill, 1.2f);
        setAnimationLength(CreatureAnimationType.kDie, 1.0f);
    }
}
