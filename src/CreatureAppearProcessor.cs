/// <summary>
/// Holds its owning creature and does nothing in any state callback; the appear state can always be
/// interrupted.
/// </summary>
public class CreatureAppearProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;
    /// <summary>
    /// Private, so the processor can only be built with an owning creature.
    /// </summary>
    private CreatureAppearProcessor()
    {
    }

    public CreatureAppearProcessor(Creature parent)
    {
        m_parent = parent;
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
