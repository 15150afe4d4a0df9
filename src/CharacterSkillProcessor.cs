/// <summary>
/// Runs a character's active skill. Begin reads the skill animation length, collects every living
/// creature on the opposing side and plays the skill animation and sound. It then applies damage to
/// each target at once and schedules delayed damage numbers at the skill motion's hit times. Update
/// counts the animation time down and, when it runs out, moves the character to the attack state,
/// or plays the die animation if it has died. Targets, damage and timers come from dungeon, sound
/// and UI singletons read when the skill begins.
/// </summary>
public class CharacterSkillProcessor : PelbeLor.Library.IStateProcessor
{
    private Character m_parent;
    private System.Collections.Generic.List<Creature> m_enemies;
    private System.Collections.Generic.List<TargetData> m_targetList;
    private System.Collections.Generic.List<float> m_motionTiming;
    private float m_animationTime;
    private AudioClipType m_skillAudioClipType;
    private UIGame m_gameui;
    private PelbeLor.Library.BigInteger m_beforeAttackSpeedStat;
    private float m_beforeAttackSpeed;

    public CharacterSkillProcessor(Creature parent)
    {
        m_parent = parent as Character;
        var character = parent as Character;
        // The skill motion's entry of char_motion holds its hit times; each entry is one
        // delayed damage number.
        m_motionTiming = character.Hero.data.char_motion[(int)CreatureAnimationType.kSkill];
        // Skill clips are laid out in hero id order from character01_skill01, so a hero whose id
        // is CharacterStartId + 2 plays the clip two entries after character01_skill01.
        m_skillAudioClipType = (AudioClipType)(character.Hero.id - GameConstant.CharacterStartId + (int)AudioClipType.character01_skill01);
        m_gameui = PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
    }

    public void Begin()
    {
        // The length is read before the animation starts because Update uses it as the time left
        // in this state.
        m_animationTime = m_parent.GetRenderer().GetLenth(CreatureAnimationType.kSkill);
        this.setTargetList();

        m_parent.GetRenderer().Play(CreatureAnimationType.kSkill, true);
        PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(m_skillAudioClipType));

        // Damage for every target is applied here in Begin; Update only waits for the animation to
        // end.
        for (int i = 0; i < m_targetList.Count; ++i)
        {
            this.attack(m_targetList[i].target);
        }
    }

    /// <summary>
    /// The list is cleared and refilled on each cast, so it only holds creatures alive at the
    /// moment the skill begins.
    /// </summary>
    private void setTargetList()
    {
        if (m_targetList == null)
        {
            m_targetList = new System.Collections.Generic.List<TargetData>();
        }
        m_targetList.Clear();

        // An enemy character targets the user's group and a user character targets the enemy
        // group.
        if (m_parent.IsEnemy() == true)
        {
            m_enemies = PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetUser().GetCreatureGroup().GetCreatures();
        }
        else
        {
            m_enemies = PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetEnemy().GetCreatureGroup().GetCreatures();
        }
        for (int i = 0; i < m_enemies.Count; ++i)
        {
            if(m_enemies[i].IsDie() == true)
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

    public void Update(float dt)
    {
        // The countdown only runs while time is left, so the state change below happens once, on
        // the frame the remaining time drops below zero.
        if (-0f < m_animationTime)
        {
            m_animationTime -= dt;
            if (0f > m_animationTime)
            {
                if (m_parent.IsDie() == false)
                {
                    m_parent.ChangeState(CreatureState.kAttack);
                }
                else
                {
                    m_parent.GetRenderer().Play(CreatureAnimationType.kDie);
                }
            }
        }
    }

    private void attack(Creature target)
    {
        if (target == null || target.IsDie() == true)
        {
            return;
        }

        // The attack stat is scaled by the active skill's option, then by the symbol bonus for the
        // target's symbol. The bonus stat is a percentage: with 120 the value is multiplied by 120
        // and then by 0.01.
        PelbeLor.Library.BigInteger attack = m_parent.Stat.GetCurrentStat(CreatureStatType.Attack);

        if (m_parent.currentActiveSkill != null)
        {
            attack = PelbeLor.Library.BigInteger.DoubleMultiplication(attack, m_parent.currentActiveSkill.option);
        }

        if(target.GetSymbol() != SymbolType.none)
        {
            var damagePercentBonus = m_parent.Stat.GetCurrentStat(CommonLogic.GetSymbolStat(target.GetSymbol()));
            attack = PelbeLor.Library.BigInteger.DoubleMultiplication(attack * damagePercentBonus, 0.01);
        }

        // When the scaled attack is zero or less, nothing happens: no health slider, damage,
        // numbers, attack count or events.
        if (attack <= (PelbeLor.Library.BigInteger)0)
        {
            return;
        }

        PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().AttachHealthSlider(target);

        var timing = m_motionTiming;
        // The attack is split evenly across the motion's hit times. With attack 1800 and three
        // timings each number shows 600; with a single timing it shows the whole 1800.
        var damage = timing.Count > 1 ? attack / timing.Count : attack;
        // Events get the per-hit damage, capped at the target's current HP. With damage 600 and
        // 250 HP left, 250 is reported.
        var decreaseAmount = damage > target.Stat.CurrentHp ? target.Stat.CurrentHp : damage;
        target.DecreaseHp(attack, timing[0]);

        for(int i = 0; i < timing.Count; ++i)
        {
            PelbeLor.Library.UpdateTimer updateTimer = new PelbeLor.Library.UpdateTimer();
            updateTimer.Start(timing[i], () =>
            {
                // Each timer checks the target again when it fires, because the target may have
                // been disposed in the meantime.
                if (!target.m_isDisposed && null != m_gameui)
                {   
                    m_gameui.DisplayDamageEffect(target.GetRenderer().Dummy_Hit);
                    m_gameui.DrawDamageText(target.GetRenderer().Dummy_Hit.gameObject, damage.ToAlphabetString(), false);
                }
            });
        }

        // The user's attack count goes up once per target hit, whichever side the character is on.
        PelbeLor.Library.TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon().GetUser().AddAttackCount(m_parent);

        if (m_parent.Attacked != null)
        {
            m_parent.Attacked(decreaseAmount);
        }

        if (target.GetDamaged != null)
        {
            target.GetDamaged(decreaseAmount);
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
