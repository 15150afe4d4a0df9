/// <summary>
/// A monster's renderer, pooled by MonsterGroupManager.
/// </summary>
public class NormalMonsterRenderer : CreatureRenderer
{
    public NormalMonsterRenderer(int id) : base(id)
    {
    }
}
