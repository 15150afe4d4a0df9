/// <summary>
/// Death for an object creature: Begin plays the die animation, and Update sends the died event
/// once a fixed 2 s has passed.
/// </summary>
public class ObjectDieProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;

    private const float m_dieDelayMax = 2.0f;
    /// <summary>
    /// The delay is also reset in Begin, so each death waits the full 2 s again.
    /// </summary>
    private float m_diedDelay = m_dieDelayMax;

    public ObjectDieProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        m_parent.GetRenderer().Play(CreatureAnimationType.kDie);
        m_diedDelay = m_dieDelayMax;
    }

    public void Update(float dt)
    {
        if (m_diedDelay > 0f)
        {
            m_diedDelay -= dt;

            // The event fires once, because the countdown stops once it reaches zero or below.
            if (m_diedDelay <= 0f)
            {
                m_parent.SendDiedEvent();
            }
        }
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
