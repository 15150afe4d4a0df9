/// <summary>
/// A monster group entering a dungeon. Its creatures' own processors do the entering; the player only waits in this state.
/// </summary>
public class NormalMonsterEnterProcessor : PelbeLor.Library.IStateProcessor
{
    private NormalMonsterPlayer m_player;

    public NormalMonsterEnterProcessor(NormalMonsterPlayer player)
    {
        m_player = player;
    }

    public void Begin()
    {
    }

    public void Update(float dt)
    {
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
