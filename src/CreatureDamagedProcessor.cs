/// <summary>
/// Damaged state for a creature: it stores its owner, takes no action in any callback and can
/// always be interrupted.
/// </summary>
public class CreatureDamagedProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;

    public CreatureDamagedProcessor(Creature parent)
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
