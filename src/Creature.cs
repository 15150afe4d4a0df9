using System;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fighter in a dungeon: its info, stats, state processors and renderer. Passives aimed at it
/// raise its stats by their option in percent while applied. Hp reaching zero starts its dying
/// state; the dungeon listens to its events.
/// </summary>
public abstract class Creature : IStatable<CreatureState>, IPassiveTarget, IDisposable
{
    public bool m_isDisposed;
    public CreatureStat Stat = new CreatureStat();

    // The hit value of an attack it lands, and of one it takes.
    public Action<BigInteger> Attacked;
    public Action<BigInteger> GetDamaged;
    public Action<Creature> Died;

    protected CreatureInfo m_info;
    protected CreatureRenderer m_renderer;
    protected TStateController<CreatureState> m_stateController = new TStateController<CreatureState>();

    private List<Passive> m_appliedPassives = new List<Passive>();
    private Slider m_healthSlider;
    private GameObject m_symbolMark;

    protected Creature(CreatureRenderer renderer, CreatureInfo info)
    {
        m_renderer = renderer;
        m_info = info;
    }

    public CreatureInfo GetInfo()
    {
        return m_info;
    }

    public CreatureType GetCreatureType()
    {
        return m_info.type;
    }

    public CreatureRenderer GetRenderer()
    {
        return m_renderer;
    }

    public TStateController<CreatureState> GetStateController()
    {
        return m_stateController;
    }

    public CreatureState GetState()
    {
        return m_stateController.CurrentState;
    }

    public IStateProcessor ChangeState(CreatureState state, bool isForce = false)
    {
        return m_stateController.ChangeState(state, isForce);
    }

    public virtual int GetSymbol()
    {
        return SymbolType.kNone;
    }

    public virtual bool IsEnemy()
    {
        return false;
    }

    public virtual bool CanRevive()
    {
        return false;
    }

    public bool IsDie()
    {
        return Stat.CurrentHp <= 0;
    }

    /// <summary>
    /// Takes the damage after delay seconds, at once without one. A creature already dead or
    /// disposed by then takes nothing.
    /// </summary>
    public void DecreaseHp(BigInteger damage, float delay = 0f)
    {
        if (delay <= 0f)
        {
            decreaseHp(damage);
            return;
        }

        new UpdateTimer().Start(delay, () => decreaseHp(damage));
    }

    private void decreaseHp(BigInteger damage)
    {
        if (m_isDisposed || IsDie())
            return;

        Stat.CurrentHp = damage >= Stat.CurrentHp ? 0 : Stat.CurrentHp - damage;
        updateHealthSlider();

        if (IsDie())
            ChangeState(CreatureState.kDying);
    }

    /// <summary>
    /// Heals up to the maximum hp and gives back the amount healed.
    /// </summary>
    public BigInteger Recover(BigInteger amount)
    {
        var healed = Stat.MaxHp - Stat.CurrentHp;
        if (amount < healed)
            healed = amount;

        Stat.CurrentHp += healed;
        updateHealthSlider();
        return healed;
    }

    /// <summary>
    /// The hit reaction: the idle clip starts over.
    /// </summary>
    public void PlayGetDamagedAction()
    {
        m_renderer.Play(CreatureAnimationType.kIdle, true);
    }

    public virtual void SendDiedEvent()
    {
        if (Died != null)
            Died(this);
    }

    /// <summary>
    /// A bar over the creature showing its share of hp left.
    /// </summary>
    public void AttachHealthSlider()
    {
        if (m_healthSlider == null)
        {
            m_healthSlider = new GameObject("HealthSlider").AddComponent<Slider>();
            m_healthSlider.transform.SetParent(m_renderer.Dummy_UI, false);
        }
        updateHealthSlider();
    }

    public void RemoveHealthSlider()
    {
        if (m_healthSlider != null)
        {
            UnityEngine.Object.Destroy(m_healthSlider.gameObject);
            m_healthSlider = null;
        }
    }

    private void updateHealthSlider()
    {
        if (m_healthSlider != null)
            m_healthSlider.value = (float)((double)Stat.CurrentHp / (double)Stat.MaxHp);
    }

    /// <summary>
    /// The mark of the creature's symbol over it; a creature without a symbol gets none.
    /// </summary>
    public void AttachSymbolMarkUI()
    {
        if (GetSymbol() == SymbolType.kNone)
            return;

        if (m_symbolMark == null)
        {
            var image = new GameObject("SymbolMark").AddComponent<Image>();
            image.sprite = Resources.Load<Sprite>("Symbol/symbol_" + GetSymbol());
            image.transform.SetParent(m_renderer.Dummy_UI, false);
            m_symbolMark = image.gameObject;
        }
        m_symbolMark.SetActive(true);
    }

    public void RemoveSymbolMarkUI()
    {
        if (m_symbolMark != null)
            m_symbolMark.SetActive(false);
    }

    /// <summary>
    /// Timed buffs end with the creature's death.
    /// </summary>
    public void ResetDungeonTimeBuffEffect()
    {
        foreach (var passive in m_appliedPassives.FindAll(x => x.time > 0))
            EndPassive(passive);
    }

    public virtual void Dispose()
    {
        if (m_isDisposed)
            return;

        m_stateController.Dispose();
        if (m_renderer != null)
            m_renderer.Dispose();
        m_isDisposed = true;
    }

    public virtual bool ToTarget(Passive passive)
    {
        m_appliedPassives.Add(passive);
        applyPassive(passive, passive.option * 0.01);
        return true;
    }

    public bool EndPassive(Passive passive)
    {
        m_appliedPassives.Remove(passive);
        applyPassive(passive, -passive.option * 0.01);
        return true;
    }

    public bool IsApplied(Passive passive)
    {
        return m_appliedPassives.Contains(passive);
    }

    /// <summary>
    /// The stat comes from the target type's name: a current-health target heals once by the rate
    /// of the maximum, any other raises the rate of its stat.
    /// </summary>
    private void applyPassive(Passive passive, double rate)
    {
        string name = passive.targetType.ToString();
        if (name.Contains("CurrentCharacterHealth") || name.Contains("CurrentPetHealth"))
        {
            if (rate > 0)
                Stat.CurrentHp += BigInteger.DoubleMultiplication(Stat.MaxHp, rate);
            return;
        }

        if (name.Contains("AttackSpeed"))
            Stat.AddBuff(CreatureStatType.AttackSpeed, rate);
        else if (name.Contains("CriticalChance"))
            Stat.AddBuff(CreatureStatType.CriticalChance, rate);
        else if (name.Contains("CriticalDamage"))
            Stat.AddBuff(CreatureStatType.CriticalDamage, rate);
        else if (name.Contains("MoveSpeed"))
            Stat.AddBuff(CreatureStatType.MoveSpeed, rate);
        else if (name.Contains("Attack"))
            Stat.AddBuff(CreatureStatType.Attack, rate);
        else if (name.Contains("Health"))
            Stat.AddBuff(CreatureStatType.MaxHealth, rate);
    }
}
