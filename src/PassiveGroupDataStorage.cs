/*
 * Loads the passive_group plist and buckets its rows into lists keyed by group_id, ignoring the
 * top-level keys. Rows in a group stay in plist enumeration order; the order field is stored but
 * nothing here sorts by it.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PassiveGroupDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "passive_group"; 

	private Dictionary<int, List<PassiveGroupData>> m_passiveGroupDataDict;

	public PassiveGroupDataStorage(string path)
	{
		Load<PassiveGroupDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, List<PassiveGroupData>> PassiveGroupDataDict
	{
		get { return m_passiveGroupDataDict; }
	}
	public override void Load(PList plist)
	{
		m_passiveGroupDataDict = new Dictionary<int, List<PassiveGroupData>>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			PassiveGroupData data = PassiveGroupData.LoadFromPlist(target.Value as PList);

			int groupId = data.group_id;
			// A group's list is created the first time its group_id appears.
			if (!m_passiveGroupDataDict.ContainsKey(groupId))
				m_passiveGroupDataDict.Add(groupId, new List<PassiveGroupData>());
			m_passiveGroupDataDict[groupId].Add(data);

		}

	}

}

[System.Serializable]
public class PassiveGroupData
{
	public int group_id;
	public int order;
	public int passive_id;
	public int passive_id_2;
	public int skill_type;
	public int open_type;
	public int open_value;
	public int open_cost_type;
	public double open_cost;

	static public PassiveGroupData LoadFromPlist(PList plist)
	{
		var data = new PassiveGroupData();

		data.group_id = (int)plist["group_id"];
		data.order = (int)plist["order"];
		data.passive_id = (int)plist["passive_id"];
		// passive_id_2 is the one optional key here; when it is absent the field keeps its default
		// of 0.
		if (plist.ContainsKey("passive_id_2"))
			data.passive_id_2 = (int)plist["passive_id_2"];
		data.skill_type = (int)plist["skill_type"];
		data.open_type = (int)plist["open_type"];
		data.open_value = (int)plist["open_value"];
		data.open_cost_type = (int)plist["open_cost_type"];
		data.open_cost = (double)plist["open_cost"];

		return data;
	}

}
