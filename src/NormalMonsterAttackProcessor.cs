/// <summary>
/// Drives a normal monster's attacks on the user's creatures, and on the object creature in a
/// monster-attack dungeon. Begin builds a target list and primes the attack timer. Each Update
/// refreshes target distances, and once the attack delay has passed it hits the nearest target in
/// range. A piercing monster hits every living target within twice its range. When nothing can be
/// hit, the monster returns to the run state. Motion timing, the piercing flag and base stats come
/// from monster data and stats in the constructor, and the dungeon's enemy buffs scale speed and
/// damage.
/// </summary>
public class NormalMonsterAttackProcessor : PelbeLor.Library.IStateProcessor
{
    private Creature m_parent;
    private System.Collections.Generic.List<Creature> m_enemies;
    private System.Collections.Generic.List<TargetData> m_targetList;

    private float m_currentAttackDelay;
    private bool m_targetIsReady;

    private System.Collections.Generic.List<float> m_motionTiming;
    private bool m_piercing;
    private float m_attackDelay;
    private float m_attackRange;
    private Dungeon m_currentDungeon;
    private PelbeLor.Library.UpdateTimer m_updateTimer;
    private UIGame m_gameui;
    private PelbeLor.Library.BigInteger m_beforeAttackSpeedStat;
    private float m_beforeAttackSpeed;

    public NormalMonsterAttackProcessor(Creature parent)
    {
        m_parent = parent;
        m_updateTimer = new PelbeLor.Library.UpdateTimer();
        m_enemies = new System.Collections.Generic.List<Creature>();

        // The dungeon is captured once here and used later for its enemy attack and attack-speed
        // buffs.
        m_currentDungeon = PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon();
        var md = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.MonsterDataStorage.MonsterDataDict[parent.GetInfo().id];
        m_motionTiming = md.monster_motion;
        // Only a piercing value of exactly 1 turns piercing on.
        m_piercing = md.piercing == 1;

        // Stats are in hundredths: an AttackDelay of 150 becomes 1.5 s and an AttackRange of 150
        // becomes 1.5 units.
        m_attackDelay = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.AttackDelay).ToString()) * 0.01f;
        m_attackRange = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.AttackRange).ToString()) * 0.01f;
        m_gameui = PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
        
        // The attack-speed stat is cached so getAttackDelayStat only reparses it when the stat
        // changes.
        m_beforeAttackSpeedStat = m_parent.Stat.GetCurrentStat(CreatureStatType.AttackSpeed);
        m_beforeAttackSpeed = float.Parse(m_beforeAttackSpeedStat.ToString()) * 0.01f;
    }

    public void Begin()
    {
        m_enemies.Clear();
        m_enemies.AddRange(PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetUser().GetCreatureGroup().GetCreatures());

        var currentDungeon = PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon();

        if (currentDungeon.GetDungeonType() == DungeonType.kMonsterAttack)
        {
            DungeonMonsterAttack monsterAttack = currentDungeon as DungeonMonsterAttack;
            m_enemies.Add(monsterAttack.GetObjectCreature());
        }
        this.setTargetList();
        m_parent.GetRenderer().Play(CreatureAnimationType.kIdle, false);

        // Starting the counter at the full delay lets the first attack happen on the first Update.
        m_currentAttackDelay = this.getAttackDelayStat();
    }

    private void setTargetList()
    {
        if (m_targetList == null)
        {
            m_targetList = new System.Collections.Generic.List<TargetData>();
        }
        m_targetList.Clear();

        // Dead creatures are left out, so isDie starts false for every entry and is only set later
        // by updateTargetData.
        for (int i = 0; i < m_enemies.Count; ++i)
        {
            if (m_enemies[i].IsDie() == true)
            {
                continue;
            }

            TargetData data;
            data.target = m_enemies[i];
            data.distance = UnityEngine.Vector2.Distance(m_parent.GetRenderer().GetTransform().position, m_enemies[i].GetRenderer().GetTransform().position);
            data.isDie = m_enemies[i].IsDie();
            m_targetList.Add(data);
        }
    }

    /// <summary>
    /// The effective delay is base delay / (attack speed × dungeon buff). With delay 1.5,
    /// AttackSpeed 120 (1.2) and buff 1.0 it is 1.25 s; with buff 1.5 it is about 0.83 s.
    /// </summary>
    private float getAttackDelayStat()
    {
        var attackSpeedStat = m_parent.Stat.GetCurrentStat(CreatureStatType.AttackSpeed);
        if(m_beforeAttackSpeedStat != attackSpeedStat)
        {
            m_beforeAttackSpeedStat = attackSpeedStat;
            m_beforeAttackSpeed = float.Parse(attackSpeedStat.ToString()) * 0.01f;
            return m_attackDelay / (m_beforeAttackSpeed * m_currentDungeon.enemyAttackSpeedBuff);
        }
        else
        {
            return m_attackDelay / (m_beforeAttackSpeed * m_currentDungeon.enemyAttackSpeedBuff);
        }
    }

    public void Update(float dt)
    {
        m_currentAttackDelay += dt;

        // With no targets the monster still waits one full delay before it starts running.
        if (m_targetList.Count == 0)
        {
            if (m_currentAttackDelay >= this.getAttackDelayStat())
            {
                m_parent.ChangeState(CreatureState.kRun);
            }
        }
        else
        {
            this.updateTargetData();
            if (m_currentAttackDelay >= this.getAttackDelayStat())
            {
                bool attacked = false;
                float nearestDistance = float.MaxValue;

                // The nearest living distance gates every attack below: nothing is hit unless at
                // least one living target is within the base range.
                for (int i = 0; i < m_targetList.Count; ++i)
                {
                    if (m_targetList[i].isDie == false)
                    {
                        nearestDistance = UnityEngine.Mathf.Min(nearestDistance, m_targetList[i].distance);
                    }
                }

                for (int i = 0; i < m_targetList.Count; ++i)
                {
                    if (m_targetList[i].isDie == false && nearestDistance <= m_attackRange)
                    {
                        if (m_piercing == true)
                        {
                            // Piercing hits every living target within twice the range. With range
                            // 1.5, targets up to 3.0 away are hit once the nearest is within 1.5.
                            if (m_targetList[i].distance <= (m_attackRange * 2))
                            {
                                this.attack(m_targetList[i].target);
                                attacked = true;
                            }
                        }
                        else
                        {
                            // The list is sorted by distance, so the first living match is the
                            // nearest target, and only that one is hit.
                            if (m_targetList[i].distance <= (m_attackRange))
                            {
                                this.attack(m_targetList[i].target);
                                attacked = true;
                                break;
                            }
                        }
                    }
                }

                // A hit restarts the delay. If no target could be hit after the delay, the monster
                // goes back to running.
                if (attacked)
                {
                    m_currentAttackDelay = 0f;
                }
                else
                {
                    m_parent.ChangeState(CreatureState.kRun);
                }
            }
        }
    }

    private void updateTargetData()
    {
        for (int i = 0; i < m_targetList.Count; ++i)
        {
            // TargetData is a struct, so each entry is copied, changed and written back to the
            // list.
            TargetData data = m_targetList[i];

            // Dead targets keep the last distance measured and stay in the list, marked dead.
            if (data.target.IsDie())
            {
                data.isDie = true;
            }
            else
            {
                data.distance = UnityEngine.Vector2.Distance(m_parent.GetRenderer().GetTransform().position, m_targetList[i].target.GetRenderer().GetTransform().position);
            }
            m_targetList[i] = data;
        }

        m_targetList.Sort((x1, x2) => { return x1.distance.CompareTo(x2.distance); });
    }

    private void attack(Creature target)
    {
        // An invalid target ends the attack state right away, even in the middle of the targeting
        // loop.
        if (target == null || target.IsDie() == true)
        {
            m_parent.ChangeState(CreatureState.kRun);
            return;
        }

        // Object creatures always lose 1 HP per hit, and the number drawn is always "1".
        if (target.GetCreatureType() == CreatureType.kObject)
        {
            PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().AttachHealthSlider(target);

            var attackAnimationLength = m_parent.GetRenderer().GetLenth(CreatureAnimationType.kAttack);
            var attackDelay = this.getAttackDelayStat();
            // When the delay is shorter than the attack animation, the animation is sped up to
            // fit. A 1.0 s clip with a 0.5 s delay plays at speed 2, and the hit display fires at
            // the first motion timing / 2.
            var computeSpeed = attackDelay < attackAnimationLength ? attackAnimationLength / attackDelay : 1f;

            m_parent.GetRenderer().Play(CreatureAnimationType.kAttack, true, computeSpeed);
            target.DecreaseHp(1);

            // A hit display still pending from the previous attack is finished before the shared
            // timer is reused.
            if (m_updateTimer.IsRun == true)
            {
                m_updateTimer.ForceFinish();
            }

            m_updateTimer.Start(m_motionTiming[0] / computeSpeed, () =>
            {
                if (!target.m_isDisposed)
                {
                    if(null != m_gameui)
                    {                        
                        m_gameui.DisplayDamageEffect(target.GetRenderer().Dummy_Hit);
                        m_gameui.DrawOpponentDamageText(target.GetRenderer().Dummy_Hit.gameObject, "1", false);
                    }
                   target.PlayGetDamagedAction();
                }
            });
        }
        else
        {
            // Creature damage is the attack stat scaled by the dungeon's enemy attack buff, then
            // by the target's symbol bonus as a percentage.
            var attack = PelbeLor.Library.BigInteger.DoubleMultiplication(m_parent.Stat.GetCurrentStat(CreatureStatType.Attack), m_currentDungeon.enemyAttackBuff);

            if (target.GetSymbol() != SymbolType.none)
            {
                var damagePercentBonus = m_parent.Stat.GetCurrentStat(CommonLogic.GetSymbolStat(target.GetSymbol()));
                attack = PelbeLor.Library.BigInteger.DoubleMultiplication(attack * damagePercentBonus, 0.01);
            }

            // A non-positive attack returns early, so attacked is still set by the caller and the
            // delay resets without any damage.
            if (attack <= (PelbeLor.Library.BigInteger)0)
            {
                return;
            }

            PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().AttachHealthSlider(target);

            var attackAnimationLength = m_parent.GetRenderer().GetLenth(CreatureAnimationType.kAttack);
            var attackDelay = this.getAttackDelayStat();
            var computeSpeed = attackDelay < attackAnimationLength ? attackAnimationLength / attackDelay : 1f;

            m_parent.GetRenderer().Play(CreatureAnimationType.kAttack, true, computeSpeed);

            var damage = attack;

            target.DecreaseHp(attack, m_motionTiming[0]);

            if (m_updateTimer.IsRun == true)
            {
                m_updateTimer.ForceFinish();
            }

            m_updateTimer.Start(m_motionTiming[0] / computeSpeed, () =>
            {
                if (!target.m_isDisposed && null != m_gameui)
                {
                    m_gameui.DisplayDamageEffect(target.GetRenderer().Dummy_Hit);
                    m_gameui.DrawOpponentDamageText(target.GetRenderer().Dummy_Hit.gameObject, damage.ToAlphabetString(), false);
                }
            });

            PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetEnemy().AddAttackCount(m_parent);

            // Events receive the full attack, with no cap at the target's remaining HP.
            if (m_parent.Attacked != null)
            {
                m_parent.Attacked(damage);
            }

            if (target.GetDamaged != null)
            {
                target.GetDamaged(damage);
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
