using System;
using System.Collections.Generic;
using PelbeLor.Library;

/// <summary>
/// A fighter in a dungeon: its info, stats, state processors and renderer. Passives aimed at it
/// raise its stats by their option in percent while applied.
/// </summary>
public abstract class Creature : IStatable<CreatureState>, IPassiveTarget, IDisposable
{
    public bool m_isDisposed;
    public CreatureStat Stat = new CreatureStat();

    protected CreatureInfo m_info;
    protected CreatureRenderer m_renderer;
    protected TStateController<CreatureState> m_stateController = new TStateController<CreatureState>();

    private List<Passive> m_appliedPassives = new List<Passive>();

    protected Creature(CreatureRenderer renderer, CreatureInfo info)
    {
        m_renderer = renderer;
        m_info = info;
    }

    public CreatureInfo GetInfo()
    {
        return m_info;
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

    public virtual void Dispose()
    {
        if (m_isDisposed)
            return;

        m_stateController.Dispose();
        if (m_renderer != null)
            m_renderer.Dispose();
        m_isDisposed = true;
    }

    public bool ToTarget(Passive passive)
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
