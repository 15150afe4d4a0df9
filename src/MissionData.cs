/// <summary>
/// Reads one mission row: its goal_type as an int and its goal_count as a double.
/// </summary>
[System.Serializable]
public class MissionData
{
	public int goal_type;
	public double goal_count;

	static public MissionData LoadFromPlist(PList plist)
	{
		var data = new MissionData();

		data.goal_type = (int)plist["goal_type"];
		data.goal_count = (double)plist["goal_count"];

		return data;
	}
}
