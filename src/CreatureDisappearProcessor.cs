/// <summary>
/// Disappear state for a creature: it stores its owner, does nothing in any callback and can always
/// be interrupted.
/// </summary>
public class CreatureDisappearProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;

    public CreatureDisappearProcessor(Creature parent)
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
