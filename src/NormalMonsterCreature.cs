using PelbeLor.Library;

/// <summary>
/// A monster of the enemy side: attack and health come with its info, the rest from the monster
/// table.
/// </summary>
public class NormalMonsterCreature : Creature
{
    public NormalMonsterCreature(CreatureRenderer renderer, CreatureInfo info) : base(renderer, info)
    {
        var data = TMonoSingleton<LogicDataManager>.Instance.MonsterDataStorage.MonsterDataDict[info.id];
        Stat.InitializeStats(info.attack, info.health, data.attack_delay);
        Stat.SetInitializeStat(CreatureStatType.AttackRange, data.attack_range);
        Stat.SetInitializeStat(CreatureStatType.MoveSpeed, data.move_speed);
        CommonLogic.SetDefaultSymbolStat(Stat, SymbolType.kNone);
    }

    public override bool IsEnemy()
    {
        return true;
    }
}
