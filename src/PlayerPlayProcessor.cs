/// <summary>
/// A player fighting: its play time runs and each of its creatures runs its own state.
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

        var creatures = m_player.GetCreatureGroup().GetCreatures();
        for (int i = 0; i < creatures.Count; ++i)
            creatures[i].GetStateController().Update(dt);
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
