/// <summary>
/// The renderer of an object the monsters attack, from the prefab Object/(id).
/// </summary>
public class ObjectRenderer : CreatureRenderer
{
    public ObjectRenderer(int id) : base(id)
    {
        loadPrefab("Object/" + id);
    }

    protected override void initializeAnimation()
    {
        setAnimationLength(CreatureAnimationType.kIdle, 1.0f);
        setAnimationLength(CreatureAnimationType.kDie, 1.0f);
    }
}
