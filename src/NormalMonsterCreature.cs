using PelbeLor.Library;

/// <summary>
/// A monster of the enemy side: attack and health come with its info, the rest from the monster
/// table. Its renderer goes back to MonsterGroupManager's pool when it is disposed.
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

    public override void Dispose()
    {
        if (m_isDisposed)
            return;

        m_stateController.Dispose();
        TMonoSingleton<MonsterGroupManager>.Instance.FreeMonsterRenderer(m_renderer);
        m_isDisposed = true;
    }
}
