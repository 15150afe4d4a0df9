using System.Collections.Generic;

[System.Serializable]
public class MonsterData
{
	public List<float> monster_motion;
	public int piercing;

	static public MonsterData LoadFromPlist(PList plist)
	{
		var data = new MonsterData();

		data.monster_motion = new List<float>();
		foreach (var timing in plist["monster_motion"] as List<object>)
		{
			data.monster_motion.Add((float)timing);
		}
		data.piercing = (int)plist["piercing"];

		return data;
	}
}
