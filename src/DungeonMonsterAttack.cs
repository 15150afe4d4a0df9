/// <summary>
/// The dungeon where the monsters go for an object as well as for the party; the object is a
/// target of their run and attack processors.
/// </summary>
public class DungeonMonsterAttack : Dungeon
{
    private Creature m_objectCreature;

    public DungeonMonsterAttack() : base(DungeonType.kMonsterAttack)
    {
    }

    public Creature GetObjectCreature()
    {
        return m_objectCreature;
    }
}
