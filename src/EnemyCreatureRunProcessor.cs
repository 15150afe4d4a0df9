/// <summary>
/// Moves an enemy creature toward the nearest living target. Begin gathers the user's creatures,
/// plus the object creature in a monster-attack dungeon, and reads move speed and attack range.
/// Each Update picks the closest living target. The creature switches to the attack state once it
/// is within range, otherwise it steps toward the target and turns to face it. With no target left
/// it plays idle once and faces left.
/// </summary>
public class EnemyCreatureRunProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;
    private System.Collections.Generic.List<Creature> m_targetList;
    
    private float m_moveSpeed;
    private float m_attackRange;
    private bool m_isIdle;

    public EnemyCreatureRunProcessor(Creature parent)
    {
        m_parent = parent;
        m_targetList = new System.Collections.Generic.List<Creature>();
    }

    public void Begin()
    {
        m_targetList.Clear();
        // The list is rebuilt on every Begin, so creatures added to the user group later are
        // picked up the next time this state starts.
        m_targetList.AddRange(PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetUser().GetCreatureGroup().GetCreatures());

        var currentDungeon = PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon();

        if (currentDungeon.GetDungeonType() == DungeonType.kMonsterAttack)
        {
            DungeonMonsterAttack monsterAttack = currentDungeon as DungeonMonsterAttack;
            m_targetList.Add(monsterAttack.GetObjectCreature());
        }

        m_parent.GetRenderer().Play(CreatureAnimationType.kRun, true);
        m_isIdle = false;

        // Stats are stored in hundredths. A MoveSpeed of 250 becomes 2.5 units per second and an
        // AttackRange of 150 becomes 1.5 units.
        m_moveSpeed = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.MoveSpeed).ToString()) * 0.01f;
        m_attackRange = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.AttackRange).ToString()) * 0.01f;
    }

    public void Update(float dt)
    {
        var target = this.getTarget();
        if (target == null)
        {
            // The flag keeps the idle animation from restarting on every frame while no target
            // exists.
            if (m_isIdle == false)
            {
                m_parent.GetRenderer().Play(CreatureAnimationType.kIdle);
                m_isIdle = true;
            }

            this.setCreatureDirection(-1);
        }
        else
        {
            m_isIdle = false;
            var myPosition = m_parent.GetRenderer().GetTransform().position;
            var targetPosition = target.GetRenderer().GetTransform().position;

            var distance = UnityEngine.Vector2.Distance(myPosition, targetPosition);

            if (distance <= m_attackRange)
            {
                m_parent.ChangeState(CreatureState.kAttack);
            }
            else
            {
                var direction = targetPosition.x > myPosition.x ? 1 : -1;
                // The goal point is shifted by the attack range in the direction of travel. With
                // the creature at x 0, a target at x 10 and range 1.5, it heads for x 11.5, but
                // the state switches to attack once the distance is 1.5 or less.
                targetPosition += UnityEngine.Vector3.right * m_attackRange * direction;
                targetPosition.z = myPosition.z;

                // A step covers at most speed × dt, so at 2.5 units per second and dt 0.02 the
                // creature moves 0.05 units per frame.
                var movePosition = UnityEngine.Vector3.MoveTowards(myPosition, targetPosition, m_moveSpeed * dt);
                // Depth follows height: a y of 0.4 gives z of -2, so sprites lower on screen are
                // drawn in front.
                movePosition.z = UnityEngine.Mathf.Abs(myPosition.y * 5f) * -1f;
                m_parent.GetRenderer().SetPosition(movePosition);

                this.setCreatureDirection(direction);
            }
        }
    }

    /// <summary>
    /// Direction +1 faces right and any other value faces left. Both the sign of the z scale and a
    /// y rotation of 0 or -180 are set.
    /// </summary>
    private void setCreatureDirection(float direction)
    {
        var scale = m_parent.GetRenderer().GetTransform().localScale;
        scale.z = UnityEngine.Mathf.Abs(scale.z) * direction;
        m_parent.GetRenderer().SetScale(scale);

        var rotation = m_parent.GetRenderer().GetTransform().localEulerAngles;
        rotation.y = (direction == 1) ? 0 : -180;
        m_parent.GetRenderer().GetTransform().localEulerAngles = rotation;
    }


    private Creature getTarget()
    {
        int targetIndex = -1;
        float targetDistance = float.MaxValue;

        for (int i = 0; i < m_targetList.Count; ++i)
        {
            // Null, disposed and dead entries are skipped, so null is returned when every target
            // is gone.
            if (m_targetList[i] == null || m_targetList[i].m_isDisposed == true || m_targetList[i].IsDie() == true)
            {
                continue;
            }

            var distance = UnityEngine.Vector2.Distance(m_parent.GetRenderer().GetTransform().position, m_targetList[i].GetRenderer().GetTransform().position);
            // Strict less-than keeps the earlier entry when two targets are equally close.
            if (distance < targetDistance)
            {
                targetDistance = distance;
                targetIndex = i;
            }
        }

        if (targetIndex != -1)
        {
            return m_targetList[targetIndex];
        }

        return null;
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
