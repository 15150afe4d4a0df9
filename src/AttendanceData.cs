using System.Collections.Generic;

/// <summary>
/// One attendance board: the reward of each day, in the order of the rewards array.
/// </summary>
public class AttendanceData
{
    public List<AttendanceRewardData> rewards;

    public static AttendanceData LoadFromPlist(PList plist)
    {
        AttendanceData data = new AttendanceData();

        data.rewards = new List<AttendanceRewardData>();
        foreach (var reward in plist["rewards"] as List<object>)
        {
            data.rewards.Add(AttendanceRewardData.LoadFromPlist(reward as PList));
        }

        return data;
    }
}
