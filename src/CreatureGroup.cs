using System.Collections.Generic;

/// <summary>
/// The creatures of one side, in party order: for the user, the hero first and then the pets.
/// Each is built by CreatureFactory.
/// </summary>
public class CreatureGroup
{
    private List<Creature> m_creatures = new List<Creature>();

    public CreatureGroup(List<CreatureInfo> infos)
    {
        for (int i = 0; i < infos.Count; ++i)
            AddCreature(infos[i], false);
    }

    public List<Creature> GetCreatures()
    {
        return m_creatures;
    }

    /// <summary>
    /// Builds the creature from its info and adds it at the end; with idle set it starts idle at
    /// once, as a member joining a running dungeon does.
    /// </summary>
    public Creature AddCreature(CreatureInfo info, bool idle)
    {
        var creature = CreatureFactory.CreateCreature(info);
        m_creatures.Add(creature);
        if (idle)
            creature.ChangeState(CreatureState.kIdle);
        return creature;
    }

    public Creature InsertCreature(int index, CreatureInfo info)
    {
        var creature = CreatureFactory.CreateCreature(info);
        m_creatures.Insert(index, creature);
        return creature;
    }

    public void AddCreatures(List<Creature> creatures)
    {
        m_creatures.AddRange(creatures);
    }

    public void RemoveCreature(Creature creature)
    {
        m_creatures.Remove(creature);
    }
}
