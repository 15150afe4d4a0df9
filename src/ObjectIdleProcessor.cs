/// <summary>
/// Idle state for an object creature: Begin plays the idle animation and no other callback acts.
/// </summary>
public class ObjectIdleProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;

    public ObjectIdleProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        m_parent.GetRenderer().Play(CreatureAnimationType.kIdle);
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
