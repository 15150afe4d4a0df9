/*
 * Drives a character's or pet's normal attack state. Begin snapshots the living creatures on the
 * opposing side. Each Update advances a cooldown timer and re-measures distances, and once the
 * cooldown from AttackDelay and AttackSpeed has elapsed it attacks the nearest target in range, or
 * for piercing pets every target within twice the range. attack() applies symbol and critical
 * bonuses, takes the full damage off the target's HP at once and schedules one hit popup per
 * motion timing, scaled by the playback rate. With no reachable target after the cooldown, the
 * parent switches to a run state chosen by dungeon type.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;
using System;

public class CharacterAttackProcessor : IStateProcessor
{
    private Creature m_parent;
    /// <summary>
    /// The opposing side's whole creature list, replaced on each setTargetList call; only living
    /// entries are copied into m_targetList.
    /// </summary>
    private List<Creature> m_enemies;
    /// <summary>
    /// Snapshot of the opponents alive when Begin ran, kept sorted by distance by updateTargetData;
    /// entries that die later stay here flagged isDie, and opponents added later are not seen until
    /// Begin runs again.
    /// </summary>
    private List<TargetData> m_targetList;

    /// <summary>
    /// Time accumulated since the last attack; Begin preloads it with a full delay so the first
    /// in-range Update attacks at once, and a successful attack resets it to 0, dropping any
    /// overshoot.
    /// </summary>
    private float        m_currentAttackDelay;
    private bool         m_targetIsReady;

    /// <summary>
    /// Hit times at normal playback speed; attack() reads index 0 unconditionally, so the list must
    /// hold at least one entry. Pets use the same list for critical hits.
    /// </summary>
    private List<float> m_motionTiming;
    private List<float> m_criticalMotionTiming;
    private bool m_piercing;

    private AudioClipType m_normalAttackClip;
    private AudioClipType m_criticalAttackClip;

    private float m_attackDelay;
    private float m_attackRange;

    /// <summary>
    /// Fetched once and may be null; the hit-popup callbacks check it before drawing.
    /// </summary>
    private UIGame m_gameui;

    /// <summary>
    /// Cache of the last AttackSpeed stat and its float form (100 becomes 1.0), so
    /// getAttackDelayStat reparses only when the stat changes.
    /// </summary>
    private BigInteger m_beforeAttackSpeedStat;
    private float m_beforeAttackSpeed;

    public CharacterAttackProcessor(Creature parent)
    {
        m_parent = parent;
        if (parent is Character)
        {
            var character = parent as Character;

            m_motionTiming = character.Hero.data.char_motion[(int)CreatureAnimationType.kAttack];
            m_criticalMotionTiming = character.Hero.data.char_motion[(int)CreatureAnimationType.kCriticalAttack];
            m_piercing = false;
            // The clip enum is offset from the first character's clip by the hero's position after
            // CharacterStartId, so the enum entries must follow hero id order.
            m_normalAttackClip = AudioClipType.fx_ch_attack_kalin + (character.Hero.id - GameConstant.CharacterStartId);
            m_criticalAttackClip = AudioClipType.fx_ch_attack_critical_kalin + (character.Hero.id - GameConstant.CharacterStartId);
        }
        else if (parent is PetCreature)
        {
            var pet = parent as PetCreature;

            m_motionTiming = pet.Pet.data.monster_motion;
            m_criticalMotionTiming = pet.Pet.data.monster_motion;
            // Only a data value of exactly 1 enables piercing.
            m_piercing = pet.Pet.data.piercing == 1;
            // symbol is 1-based here: symbol 1 maps to fx_monster_watowang itself, and normal and
            // critical hits share one clip.
            m_normalAttackClip = AudioClipType.fx_monster_watowang + (pet.Pet.data.symbol - 1);
            m_criticalAttackClip = AudioClipType.fx_monster_watowang + (pet.Pet.data.symbol - 1);
        }

        // BigInteger stats pass through their decimal string to float and are scaled by 0.01, so
        // an AttackDelay stat of 150 gives 1.5. Delay and range are fixed from here on.
        m_attackDelay = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.AttackDelay).ToString()) * 0.01f;
        m_attackRange = float.Parse(m_parent.Stat.GetCurrentStat(CreatureStatType.AttackRange).ToString()) * 0.01f;

        m_gameui = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;

        m_beforeAttackSpeedStat = m_parent.Stat.GetCurrentStat(CreatureStatType.AttackSpeed);
        m_beforeAttackSpeed = float.Parse(m_beforeAttackSpeedStat.ToString()) * 0.01f;
    }


    /// <summary>
    /// Must run before Update, which reads m_targetList without a null check.
    /// </summary>
    public void Begin()
    {
        setTargetList();
        m_parent.GetRenderer().Play(CreatureAnimationType.kIdle);
        m_currentAttackDelay = getAttackDelayStat();
    }

    private void setTargetList()
    {
        if (m_targetList == null)
        {
            m_targetList = new List<TargetData>();
        }
        m_targetList.Clear();

        // A creature on the enemy side targets the user's group; any other creature targets the
        // enemy group.
        if (m_parent.IsEnemy())
        {
            m_enemies = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetUser().GetCreatureGroup().GetCreatures();
        }
        else
        {
            m_enemies = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetEnemy().GetCreatureGroup().GetCreatures();
        }

        for (int i = 0; i < m_enemies.Count; ++i)
        {
            if (m_enemies[i].IsDie())
            {
                continue;
            }

            TargetData target;
            target.target = m_enemies[i];
            target.distance = Vector2.Distance(m_parent.GetRenderer().GetTransform().position, m_enemies[i].GetRenderer().GetTransform().position);
            // Always false at this point because dead creatures were skipped above;
            // updateTargetData sets it later.
            target.isDie = m_enemies[i].IsDie();
            m_targetList.Add(target);
        }
    }

    /// <summary>
    /// Effective cooldown is base delay divided by speed: AttackDelay 150 and AttackSpeed 200 give
    /// 1.5 / 2.0 = 0.75. A speed of 0 makes the float division infinite for a positive base delay.
    /// </summary>
    private float getAttackDelayStat()
    {
        var attackSpeed = m_parent.Stat.GetCurrentStat(CreatureStatType.AttackSpeed);
        // Reparses only when the BigInteger stat changed, so a speed buff takes effect on the next
        // call.
        if (m_beforeAttackSpeedStat != attackSpeed)
        {
            m_beforeAttackSpeedStat = attackSpeed;
            m_beforeAttackSpeed = float.Parse(attackSpeed.ToString()) * 0.01f;
            return m_attackDelay / m_beforeAttackSpeed;
        }
        else
        {
            return m_attackDelay / m_beforeAttackSpeed;
        }
    }

    public void Update(float dt)
    {
        m_currentAttackDelay += dt;
        // No living opponents at Begin: wait out one cooldown, then run on.
        if (m_targetList.Count == 0)
        {
            if (m_currentAttackDelay >= getAttackDelayStat())
            {
                m_parent.ChangeState(CreatureState.kRun);
            }
        }
        else
        {
            // 1. 타겟데이터 갱신 (거리)
            updateTargetData();

            if (m_currentAttackDelay >= getAttackDelayStat())
            {
                bool targetIsReady = false;

                // 일단 최소거리를 구함. 최소거리가 공격사거리보다 길다면, 
                float minDistance = float.MaxValue;
                // minDistance stays float.MaxValue when every entry is dead, which fails the range
                // test below so nothing is attacked.
                for (int i = 0; i < m_targetList.Count; ++i)
                {
                    if (!m_targetList[i].isDie)
                    {
                        minDistance = Mathf.Min(minDistance, m_targetList[i].distance);
                    }
                }

                for (int i = 0; i < m_targetList.Count; ++i)
                {
                    // The nearest living target gates everything, even for piercing. Example with
                    // range 1.0 and targets at 0.8, 1.5 and 2.5: a piercing attacker hits 0.8 and
                    // 1.5, and a non-piercing one hits only 0.8, the first in sorted order.
                    if (!m_targetList[i].isDie && minDistance <= m_attackRange)
                    {
                        if (m_piercing)
                        {
                            // 피어싱 2배까지 공격
                            if (m_targetList[i].distance <= m_attackRange * 2.0f)
                            {
                                attack(m_targetList[i].target);
                                targetIsReady = true;
                            }
                        }
                        else
                        {
                            if (m_targetList[i].distance <= m_attackRange)
                            {
                                attack(m_targetList[i].target);
                                targetIsReady = true;

                                // 피어싱이 아니면 첫번째에 대해서만 한다.
                                break;
                            }
                        }
                    }
                }

                // The timer resets whenever attack() was called, even if attack() returned early
                // for non-positive damage.
                if (targetIsReady)
                {
                    m_currentAttackDelay = 0.0f;
                }
                else
                {
                    if (m_currentAttackDelay >= getAttackDelayStat())
                    {
                        // 던전타입이 몬스터어택이면 달리고, 킬인던전이면 로비에서 대기.
                        if(TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetDungeonType() == DungeonType.kMonsterAttack)
                        {
                            m_parent.ChangeState(CreatureState.kRun);
                        }
                        else
                        {
                            m_parent.ChangeState(CreatureState.kIdleRun);
                        }
                    }
                }
            }
            else
            {
                // 공격 딜레이 대기!
            }
        }
    }

    // 최소거리로 정렬
    private void updateTargetData()
    {
        // Each entry is read, changed and written back because TargetData is a struct; editing the
        // local copy alone would leave the list unchanged.
        for (int i = 0; i < m_targetList.Count; ++i)
        {
            var target = m_targetList[i];
            // Dead entries keep their last distance and stay in the sort; Update's isDie checks
            // skip them.
            if (target.target.IsDie())
            {
                target.isDie = true;
                m_targetList[i] = target;
            }
            else
            {
                target.distance = Vector2.Distance(m_parent.GetRenderer().GetTransform().position, m_targetList[i].target.GetRenderer().GetTransform().position);
                m_targetList[i] = target;
            }
        }

        // Ascending distance, so index 0 is the nearest. List.Sort is not stable, so equal
        // distances may swap order between frames.
        m_targetList.Sort((x1, x2) =>
        {
            return x1.distance.CompareTo(x2.distance);
        });
    }

    /// <summary>
    /// Playback rate that fits the clip into one cooldown: a clip of length 1.0 with a delay of 0.5
    /// plays at 2.0.
    /// </summary>
    protected virtual float getAttackAnimationSpeed(float attackDelay, float animationTime)
    {
        return animationTime / attackDelay;
    }

    private void attack(Creature target)
    {
        // With a dead or null target, switches to a run state if the cooldown has elapsed, and
        // otherwise just returns.
        if (target == null || target.IsDie())
        {
            if(m_currentAttackDelay >= getAttackDelayStat())
            {
                // 던전타입이 몬스터어택이면 달리고, 킬인던전이면 로비에서 대기.
                if (TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetDungeonType() == DungeonType.kMonsterAttack)
                {
                    m_parent.ChangeState(CreatureState.kRun);
                }
                else
                {
                    m_parent.ChangeState(CreatureState.kIdleRun);
                }
            }
            
            return;
        }

        // Damage starts from the current Attack stat, including equipment and buffs.
        var damage = m_parent.Stat.GetCurrentStat(CreatureStatType.Attack);

		// 심볼 데미지 추가
		if (target.GetSymbol() != (int)SymbolType.kNone)
		{
			// The symbol stat is a percentage that replaces the multiplier rather than adding to
			// it: attack 1000 with a stat of 150 gives 1500, and a stat of 0 gives 0, which the
			// next check treats as no attack.
			var damagePercentBonus = m_parent.Stat.GetCurrentStat(CommonLogic.GetSymbolStat((SymbolType)(target.GetSymbol())));
			damage = BigInteger.DoubleMultiplication((damage * damagePercentBonus), 0.01);
		}

		// Non-positive damage returns before the health slider, animation, sound, counters and
		// events.
		if(damage <= 0)
		{
			return;
		}

		TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().AttachHealthSlider(target);

		var criticalChance = m_parent.Stat.GetCurrentStat(CreatureStatType.CriticalChance);
		bool isCritical = false;
        // CriticalChance is a percentage, so 25 becomes a 0.25 chance; 0 or less skips the roll.
        if(criticalChance > 0)
        {
            double chance = double.Parse(criticalChance.ToString());
            isCritical = CommonLogic.CheckChance(chance * 0.01);
        }
		
        // CriticalDamage is a percentage multiplier: 1500 damage with 200 becomes 3000.
        damage = isCritical ? BigInteger.DoubleMultiplication(damage * m_parent.Stat.GetCurrentStat(CreatureStatType.CriticalDamage), 0.01) : damage;
        var animationType = isCritical ? CreatureAnimationType.kCriticalAttack : CreatureAnimationType.kAttack;
        // 공격 애니메이션 플레이!
        var animationLength = m_parent.GetRenderer().GetLenth(animationType);
        // Re-reads the delay, so a speed change also changes the playback rate.
        var currentAttackDelay = getAttackDelayStat();
        var animationSpeed = getAttackAnimationSpeed(currentAttackDelay, animationLength);

        m_parent.GetRenderer().Play(animationType, true, animationSpeed);

        var motionTimingList = isCritical ? m_criticalMotionTiming : m_motionTiming;
        // Per-hit amount for the popups only, by integer division: 3000 over 3 timings shows 1000
        // each, and 1000 over 3 shows 333 each.
        BigInteger damagePerTiming = motionTimingList.Count > 1 ? damage / motionTimingList.Count : damage;
        // The hit value passed to the callbacks is the full damage, capped at the target's current
        // HP.
        BigInteger decreaseAmount = damage > target.Stat.CurrentHp ? target.Stat.CurrentHp : damage;
        // HP drops once by the full damage, passing the first timing, rather than once per hit.
        target.DecreaseHp(damage, motionTimingList[0]);

        // 타격 이펙트!
        for (int i = 0; i < motionTimingList.Count; ++i)
        {
            // One timer per motion timing, scaled by playback rate: a timing of 0.3 at speed 2.0
            // fires after 0.15. Each closure captures this attack's target, isCritical and
            // damagePerTiming, and End does not cancel these timers.
            UpdateTimer timer = new UpdateTimer();
            timer.Start(motionTimingList[i] / animationSpeed , () =>
            {
                // 타겟이 없으면 return; 이때만 m_gameui를 체크하는게 성능에 좋다.
                if (target.m_isDisposed || null == m_gameui)
                {
                    return;
                }

                if (isCritical)
                {
                    m_gameui.DisplayCriticalDamageEffect(target.GetRenderer().Dummy_Hit);
                    m_gameui.DrawCriticalDamageText(target.GetRenderer().Dummy_Hit.gameObject, damagePerTiming.ToAlphabetString());
                }
                else
                {
                    m_gameui.DisplayDamageEffect(target.GetRenderer().Dummy_Hit);
                    m_gameui.DrawDamageText(target.GetRenderer().Dummy_Hit.gameObject, damagePerTiming.ToAlphabetString());
                }

            });
        }

        if (isCritical)
        {
            TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(m_criticalAttackClip));
        }
        else
        {
            TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(m_normalAttackClip));
        }

        // Counts go to the dungeon's user side whichever side m_parent is on; a critical is
        // counted in both totals.
        TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetUser().AddAttackCount(m_parent);
        if (isCritical)
        {
            TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetUser().AddCriticalAttackCount(m_parent);
        }

        // Both events receive decreaseAmount, the damage capped at the target's HP before the
        // decrease.
        m_parent.Attacked?.Invoke(decreaseAmount);
        target.GetDamaged?.Invoke(decreaseAmount);
    }

    public void End() { }
    public bool IsInterruptable() { return true; }
	public void Pause(float time) { }
}
