using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The hero's idle run between fights: it runs on the spot, holding its place at the head of the
/// party, and attacks the nearest living opponent once that one comes into range.
/// </summary>
public class UserCharacterRunProcessor : IStateProcessor
{
    private Creature m_parent;
    private float m_attackRange;

    public UserCharacterRunProcessor(Creature parent)
    {
        m_parent = parent;
    }

    public void Begin()
    {
        m_parent.GetRenderer().Play(CreatureAnimationType.kRun, true);
        m_attackRange = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.AttackRange).ToString()) * 0.01f;
    }

    public void Update(float dt)
    {
        var target = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetNearestOpponent(m_parent);
        if (target != null && Vector2.Distance(m_parent.GetRenderer().GetPosition(), target.GetRenderer().GetPosition()) <= m_attackRange)
        {
            m_parent.ChangeState(CreatureState.kAttack);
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
