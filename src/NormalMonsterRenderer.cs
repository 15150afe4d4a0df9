/// <summary>
/// A monster's renderer, from the prefab Monster/(id), pooled by MonsterGroupManager: disposed,
/// it goes back to the pool.
/// </summary>
public class NormalMonsterRenderer : CreatureRenderer
{
    public NormalMonsterRenderer(int id) : base(id)
    {
        loadPrefab("Monster/" + id);
    }

    protected override void initializeAnimation()
    {
        setAnimationLength(CreatureAnimationType.kIdle, 1.0f);
        setAnimationLength(CreatureAnimationType.kRun, 0.6f);
        setAnimationLength(CreatureAnimationType.kAttack, 0.6f);
        setAnimationLength(CreatureAnimationType.kDie, 0.8f);
    }

    public override void Dispose()
    {
        PelbeLor.Library.TMonoSingleton<MonsterGroupManager>.Instance.FreeMonsterRenderer(this);
    }
}
