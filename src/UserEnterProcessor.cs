/// <summary>
/// The user's party entering a dungeon. Its creatures' own processors do the entering; the player only waits in this state.
/// </summary>
public class UserEnterProcessor : PelbeLor.Library.IStateProcessor
{
    private UserPlayer m_player;

    public UserEnterProcessor(UserPlayer player)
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
