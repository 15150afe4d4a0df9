using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Battle stance: the creature stands in its place until opponents show up, then attacks the
/// nearest one in range or, with none in range yet, goes into its idle run.
/// </summary>
public class UserCreatureBattleIdleProcessor : IStateProcessor
{
    private Creature m_parent;
    private float m_attackRange;

    public UserCreatureBattleIdleProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        m_parent.GetRenderer().Play(CreatureAnimationType.kIdle, true);
        m_attackRange = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.AttackRange).ToString()) * 0.01f;
    }

    public void Update(float dt)
    {
        var target = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetNearestOpponent(m_parent);
        if (target == null)
            return;

        if (Vector2.Distance(m_parent.GetRenderer().GetPosition(), target.GetRenderer().GetPosition()) <= m_attackRange)
            m_parent.ChangeState(CreatureState.kAttack);
        else
            m_parent.ChangeState(CreatureState.kIdleRun);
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
