using PelbeLor.Library;

/// <summary>
/// The user's party entering a dungeon: each creature takes its place in the dungeon's formation,
/// slot by slot, and waits in battle stance. The player plays from the next frame.
/// </summary>
public class UserEnterProcessor : IStateProcessor
{
    private UserPlayer m_player;

    public UserEnterProcessor(UserPlayer player)
    {
        m_player = player;
    }

    public void Begin()
    {
        var dungeon = TMonoSingleton<DungeonManager>.Instance.GetCurrentDungeon();
        var positions = TMonoSingleton<LogicDataManager>.Instance.DungeonCreatureBatchDataStorage.BatchDataDict[dungeon.GetDungeonType()][PlayerType.kUser];
        var creatures = m_player.GetCreatureGroup().GetCreatures();
        for (int i = 0; i < creatures.Count; ++i)
        {
            dungeon.PlaceCreature(creatures[i], positions[i]);
            creatures[i].ChangeState(CreatureState.kBattleIdle);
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
