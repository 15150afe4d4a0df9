/// <summary>
/// Reads one reward row from a plist dict: date, type and id are unboxed as int and count as
/// double, so each entry must be stored with that exact tag.
/// </summary>
public class AttendanceRewardData
{
    public int date;                             
    public int reward_type;
    public int reward_id;
    public double reward_count;

    public static AttendanceRewardData LoadFromPlist(PList plist)
    {
        AttendanceRewardData data = new AttendanceRewardData();

        data.date = (int)plist["date"];
        data.reward_type = (int)plist["reward_type"];
        data.reward_id = (int)plist["reward_id"];
        data.reward_count = (double)plist["reward_count"];

        return data;
    }
}
