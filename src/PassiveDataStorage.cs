/*
 * Loads the passive plist into a dictionary that maps the integer value of each top-level key to a
 * PassiveData row. PassiveData.LoadFromPlist reads every field with a cast, so each row must carry
 * every key, each boxed as the type it is cast to.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PassiveDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "passive"; 

	private Dictionary<int, PassiveData> m_passiveDataDict;

	public PassiveDataStorage(string path)
	{
		Load<PassiveDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, PassiveData> PassiveDataDict
	{
		get { return m_passiveDataDict; }
	}
	public override void Load(PList plist)
	{
		m_passiveDataDict = new Dictionary<int, PassiveData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			// int.Parse throws on a non-numeric key, and Add throws if two keys parse to the same
			// id, as "7" and "07" would.
			int passive_id = int.Parse (target.Key);
			m_passiveDataDict.Add(passive_id, PassiveData.LoadFromPlist(target.Value as PList));
		}

	}

}

/// <summary>
/// Holds a passive's base condition, time and option values next to their _add counterparts, plus a
/// level-up cost type, base and add. This class only stores them and combines none of them.
/// </summary>
[System.Serializable]
public class PassiveData
{
	public string name;
	public string desc;
	public string icon;

	public int max_level;

	public int condition_type;
	public int target_type;
	public int time_type;
	public int option_type;

	public int cooltime;

	public double condition;
	public double time;
	public double option;

	public double condition_add;
	public double time_add;
	public double option_add;

	public int levelup_cost_type;
	public double levelup_cost;
	public double levelup_cost_add;

	public int effect;
	public int effect2;

	/// <summary>
	/// Builds the row in one object initializer. name, desc and icon use reference casts, which
	/// keep a stored null but throw on a non-string value.
	/// </summary>
	public static PassiveData LoadFromPlist(PList plist)
	{
		return new PassiveData()
		{
			name = (string)plist["name"],
			desc = (string)plist["desc"],
			icon = (string)plist["icon"],
			max_level = (int)plist["max_level"],
			condition_type = (int)plist["condition_type"],
			target_type = (int)plist["target_type"],
			time_type = (int)plist["time_type"],
			option_type = (int)plist["option_type"],
			cooltime = (int)plist["cooltime"],
			condition = (double)plist["condition"],
			time = (double)plist["time"],
			option = (double)plist["option"],
			condition_add = (double)plist["condition_add"],
			time_add = (double)plist["time_add"],
			option_add = (double)plist["option_add"],
			levelup_cost_type = (int)plist["levelup_cost_type"],
			levelup_cost = (double)plist["levelup_cost"],
			levelup_cost_add = (double)plist["levelup_cost_add"],
			effect = (int)plist["effect"],
			effect2 = (int)plist["effect2"],
		};
	}
}
