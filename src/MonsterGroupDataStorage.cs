/*
 * Loads the group_monster plist into a dictionary keyed by the integer value of each top-level
 * key. Each entry's dictionary goes to MonsterGroupData.LoadFromPlist, which turns it into a list
 * of monster ids.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class MonsterGroupDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "group_monster"; 

	private Dictionary<int, MonsterGroupData> m_monsterGroupDataDict;

	public MonsterGroupDataStorage(string path)
	{
		Load<MonsterGroupDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, MonsterGroupData> MonsterGroupDataDict
	{
		get { return m_monsterGroupDataDict; }
	}
	public override void Load(PList plist)
	{
		m_monsterGroupDataDict = new Dictionary<int, MonsterGroupData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			MonsterGroupData data = MonsterGroupData.LoadFromPlist(target.Value as PList);

			// int.Parse throws on a non-numeric key, and Add throws when two keys parse to the
			// same id.
			m_monsterGroupDataDict.Add(int.Parse(target.Key), data);
		}

	}

}

[System.Serializable]
public class MonsterGroupData
{
	public List<int> monsters;

	public static MonsterGroupData LoadFromPlist(PList plist)
	{
		var data = new MonsterGroupData();

		data.monsters = new List<int>();
		// Reads the fixed slots monster_id1 through monster_id20, so all twenty keys are expected.
		// A zero id marks an empty slot and is skipped, so the list keeps slot order with no gaps.
		for (int index = 1 ; index <= 20 ; ++index)
		{
			int monsterId = (int)plist[string.Format("monster_id{0}",index)];
			if ( monsterId != 0 )
			{
				data.monsters.Add(monsterId);
			}
		}

		return data;
	}

}
