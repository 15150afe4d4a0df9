using PelbeLor.Library;

/// <summary>
/// Counts what the user does toward the missions, kept in save data per goal.
/// </summary>
public class DailyMissionManager : TMonoSingleton<DailyMissionManager>
{
    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }

    public void AddMissionCount(MissionGoalType type, BigInteger count)
    {
        ClientSaveData.SaveMissionCount(type, ClientSaveData.LoadMissionCount(type) + count);
    }
}
