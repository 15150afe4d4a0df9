using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The user's hero in a dungeon. It owns the passives of its character's passive group, casts its
/// active skill when that passive reaches it, and gets up again a while after it falls.
/// </summary>
public class Character : Creature, IPassiveOwner
{
    public Hero Hero;
    public Passive currentActiveSkill;

    private float m_reviveTime;

    public Character(CreatureRenderer renderer, CreatureInfo info) : base(renderer, info)
    {
        Hero = TMonoSingleton<UserManager>.Instance.userHero.FindHero(info.instanceId);
        Stat.InitializeStats(Hero.data.attack, Hero.data.hp, Hero.data.attack_delay);
        Stat.SetInitializeStat(CreatureStatType.AttackRange, Hero.data.attack_range);
        Stat.SetInitializeStat(CreatureStatType.MoveSpeed, Hero.data.move_speed);
        Stat.SetInitializeStat(CreatureStatType.CriticalChance, Hero.data.critical_rate);
        Stat.SetInitializeStat(CreatureStatType.CriticalDamage, Hero.data.critical_damage);
        CommonLogic.SetDefaultSymbolStat(Stat, Hero.data.symbol);
    }

    public void RegisterPassive()
    {
        var group = TMonoSingleton<LogicDataManager>.Instance.PassiveGroupDataStorage.PassiveGroupDataDict[Hero.data.passive_group];
        for (int i = 0; i < group.Count; ++i)
            TMonoSingleton<UserManager>.Instance.userPlayer.userPassive.AddPassive(new Passive(group[i].passive_id, 1, this));
    }

    public override int GetSymbol()
    {
        return Hero.data.symbol;
    }

    /// <summary>
    /// The active skill is cast by a living hero; every other passive changes its stats.
    /// </summary>
    public override bool ToTarget(Passive passive)
    {
        if (passive.targetType != PassiveTargetType.kCastingCharacterActiveSkill)
            return base.ToTarget(passive);

        if (IsDie())
            return false;

        currentActiveSkill = passive;
        ChangeState(CreatureState.kSkill);
        return true;
    }

    public override void SendDiedEvent()
    {
        m_reviveTime = Time.time + GameConstant.CharacterReviveTime;
        base.SendDiedEvent();
    }

    public override bool CanRevive()
    {
        return Time.time >= m_reviveTime;
    }

    public PassiveOwnerType GetOwnerType()
    {
        return PassiveOwnerType.kCharacter;
    }

    public ulong GetOwnerId()
    {
        return m_info.instanceId;
    }

    public bool EnableOwner()
    {
        return !m_isDisposed;
    }

    public void StartPassive(Passive passive)
    {
    }
}
