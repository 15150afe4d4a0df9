/// <summary>
/// A player fighting: its play time runs.
/// </summary>
public class PlayerPlayProcessor : PelbeLor.Library.IStateProcessor
{
    private Player m_player;

    public PlayerPlayProcessor(Player player)
    {
        m_player = player;
    }

    public void Begin()
    {
    }

    public void Update(float dt)
    {
        m_player.AddPlayTime(dt);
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
