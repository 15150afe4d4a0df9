/*
 * Loads the achievement table into a dictionary keyed by parsed row id. Each row's value must
 * itself be a PList: any other value becomes null through the as cast, and reading a field from it
 * then fails.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameserviceAchivementDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "gameservice_achivement";

	private Dictionary<int, GameserviceAchivementData> m_achivementDataDict;

	public GameserviceAchivementDataStorage(string path)
	{
		Load<GameserviceAchivementDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, GameserviceAchivementData> AchivementDataDict
	{
		get { return m_achivementDataDict; }
	}

	public override void Load(PList plist)
	{
		m_achivementDataDict = new Dictionary<int, GameserviceAchivementData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			m_achivementDataDict.Add(int.Parse(target.Key), GameserviceAchivementData.LoadFromPlist(target.Value as PList));
		}
	}
}
