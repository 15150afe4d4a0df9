using PelbeLor.Library;

/// <summary>
/// The user's hero in a dungeon. It owns the passives of its character's passive group.
/// </summary>
public class Character : Creature, IPassiveOwner
{
    public Hero Hero;

    public Character(CreatureRenderer renderer, CreatureInfo info) : base(renderer, info)
    {
        Hero = TMonoSingleton<UserManager>.Instance.userHero.FindHero(info.instanceId);
        Stat.InitializeStats(Hero.data.attack, Hero.data.hp, Hero.data.attack_delay);
    }

    public void RegisterPassive()
    {
        var group = TMonoSingleton<LogicDataManager>.Instance.PassiveGroupDataStorage.PassiveGroupDataDict[Hero.data.passive_group];
        for (int i = 0; i < group.Count; ++i)
            TMonoSingleton<UserManager>.Instance.userPlayer.userPassive.AddPassive(new Passive(group[i].passive_id, 1, this));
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
