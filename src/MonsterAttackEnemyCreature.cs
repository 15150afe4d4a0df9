/// <summary>
/// A monster of the monster attack dungeon, with a renderer its dungeon already holds.
/// </summary>
public class MonsterAttackEnemyCreature : NormalMonsterCreature
{
    public MonsterAttackEnemyCreature(CreatureRenderer renderer, CreatureInfo info) : base(renderer, info)
    {
    }
}
