/*
 * Loads the monster table into a dictionary keyed by monster id. NormalMonsterCreature indexes it
 * with info.id, so every spawned monster id needs a row here.
 */
using System.Collections.Generic;

[System.Serializable]
public class MonsterDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "monster";

	private Dictionary<int, MonsterData> m_monsterDataDict;

	public MonsterDataStorage(string path)
	{
		Load<MonsterDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, MonsterData> MonsterDataDict
	{
		get { return m_monsterDataDict; }
	}

	public override void Load(PList plist)
	{
		m_monsterDataDict = new Dictionary<int, MonsterData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			m_monsterDataDict.Add(int.Parse(target.Key), MonsterData.LoadFromPlist(target.Value as PList));
		}
	}
}
