using PelbeLor.Library;

/// <summary>
/// A monster group entering a dungeon: each monster appears at its place on the enemy side and
/// runs at the party. The player plays from the next frame.
/// </summary>
public class NormalMonsterEnterProcessor : IStateProcessor
{
    private NormalMonsterPlayer m_player;

    public NormalMonsterEnterProcessor(NormalMonsterPlayer player)
    {
        m_player = player;
    }

    public void Begin()
    {
        var dungeon = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon();
        var positions = TMonoSingleton<LogicDataManager>.Instance.DungeonCreatureBatchDataStorage.BatchDataDict[dungeon.GetDungeonType()][m_player.GetPlayerInfo().type];
        var creatures = m_player.GetCreatureGroup().GetCreatures();
        for (int i = 0; i < creatures.Count; ++i)
        {
            dungeon.PlaceCreature(creatures[i], positions[i]);
            creatures[i].ChangeState(CreatureState.kRun);
        }
    }

    public void Update(float dt)
    {
        m_player.ChangeState(PlayerState.kPlay);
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
