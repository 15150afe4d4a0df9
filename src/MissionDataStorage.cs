/*
 * Loads the mission table into a dictionary keyed by the row id parsed from each plist key. Two
 * keys that parse to one id, such as 5 and 05, make Add throw ArgumentException.
 */
using System.Collections.Generic;

[System.Serializable]
public class MissionDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "mission";

	private Dictionary<int, MissionData> m_missionDataDict;

	public MissionDataStorage(string path)
	{
		Load<MissionDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, MissionData> MissionDataDict
	{
		get { return m_missionDataDict; }
	}

	public override void Load(PList plist)
	{
		m_missionDataDict = new Dictionary<int, MissionData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			m_missionDataDict.Add(int.Parse(target.Key), MissionData.LoadFromPlist(target.Value as PList));
		}
	}
}
