/// <summary>
/// A pet-war side entering its dungeon: its pets run at the other side at once. The player plays
/// from the next frame.
/// </summary>
public class PetPlayerEnterProcessor : PelbeLor.Library.IStateProcessor
{
    private PetPlayer m_player;

    public PetPlayerEnterProcessor(PetPlayer player)
    {
        m_player = player;
    }

    public void Begin()
    {
        foreach (var creature in m_player.GetCreatureGroup().GetCreatures())
            creature.ChangeState(CreatureState.kRun);
    }

    public void Update(float dt)
    {
        m_player.ChangeState(PlayerState.kPlay);
    }

    public void End()
    {
    }

    public bool IsInterruptable()
    {
        return true;
    }

    public void Pause(float time)
    {
    }
}
