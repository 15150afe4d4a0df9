/// <summary>
/// Idle state: Begin plays the idle animation. Update, End and Pause do nothing, and the state can
/// always be interrupted.
/// </summary>
public class CreatureIdleProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;

    public CreatureIdleProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
		// A disposed creature plays no animation.
		if (m_parent.m_isDisposed == false)
		{
			m_parent.GetRenderer().Play(CreatureAnimationType.kIdle);
		}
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
