/// <summary>
/// A pet-war side entering its dungeon. Its creatures' own processors do the entering; the player only waits in this state.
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
