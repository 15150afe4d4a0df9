/// <summary>
/// The object the monsters of the monster attack dungeon break: its health is a count of hits.
/// </summary>
public class ObjectCreature : Creature
{
    public ObjectCreature(CreatureRenderer renderer, CreatureInfo info) : base(renderer, info)
    {
        Stat.InitializeStats(0, info.health, 0);
    }
}
