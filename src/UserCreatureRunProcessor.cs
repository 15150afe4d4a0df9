using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Run state of the user's creatures: runs at the nearest living opponent and attacks once it is
/// in range. With no opponent left the creature runs on the spot.
/// </summary>
public class UserCreatureRunProcessor : IStateProcessor
{
    private Creature m_parent;
    private float m_moveSpeed;
    private float m_attackRange;

    public UserCreatureRunProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        m_parent.GetRenderer().Play(CreatureAnimationType.kRun, true);

        m_moveSpeed = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.MoveSpeed).ToString()) * 0.01f;
        m_attackRange = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.AttackRange).ToString()) * 0.01f;
    }

    public void Update(float dt)
    {
        var target = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetNearestOpponent(m_parent);
        if (target == null)
            return;

        var myPosition = m_parent.GetRenderer().GetPosition();
        var targetPosition = target.GetRenderer().GetPosition();
        if (Vector2.Distance(myPosition, targetPosition) <= m_attackRange)
        {
            m_parent.ChangeState(CreatureState.kAttack);
            return;
        }

        targetPosition.z = myPosition.z;
        m_parent.GetRenderer().SetPosition(Vector3.MoveTowards(myPosition, targetPosition, m_moveSpeed * dt));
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
