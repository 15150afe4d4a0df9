/// <summary>
/// Death for a creature in a monster-attack dungeon. It plays the die animation at
/// DieAnimationSpeed and, when the animation ends, sends the died event and removes the health
/// slider. Unlike the general die state it does not dispose the creature, clear its symbol mark or
/// allow revival.
/// </summary>
public class MonsterAttackCreatureDieProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;
    private PelbeLor.Library.UpdateTimer m_updateTimer;

    public MonsterAttackCreatureDieProcessor(Creature parent)
    {
        m_parent = parent;
        m_updateTimer = new PelbeLor.Library.UpdateTimer();       
    }

    public void Begin()
    {
        // The clip length is divided by the play speed so the timer fires when the sped-up
        // animation ends.
        var dieAniLength = m_parent.GetRenderer().GetLenth(CreatureAnimationType.kDie) / GameConstant.DieAnimationSpeed;
        m_parent.GetRenderer().Play(CreatureAnimationType.kDie, true, GameConstant.DieAnimationSpeed);
        if (m_updateTimer.IsRun == true)
        {
            m_updateTimer.ForceFinish();
        }

        m_updateTimer.Start(dieAniLength, () =>
        {
            if (m_parent != null)
            {
                m_parent.SendDiedEvent();
                m_parent.RemoveHealthSlider();
            }
        });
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
