/*
 * Loads the pet_status plist into a two-level dictionary, with symbol as the outer key and grade
 * as the inner key. The top-level plist keys are ignored. When two rows share a symbol and a
 * grade, the first one enumerated is kept and later ones are dropped without an error.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PetStatusDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "pet_status"; 

	private Dictionary<int, Dictionary<int, PetStatusData>> m_petStatusDataDict;

	public PetStatusDataStorage(string path)
	{
		Load<PetStatusDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, Dictionary<int, PetStatusData>> PetStatusDataDict
	{
		get { return m_petStatusDataDict; }
	}

	public override void Load(PList plist)
	{
		m_petStatusDataDict = new Dictionary<int, Dictionary<int, PetStatusData>>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			PetStatusData data = PetStatusData.LoadFromPlist(target.Value as PList);

			if (!m_petStatusDataDict.ContainsKey(data.symbol)) m_petStatusDataDict.Add(data.symbol, new Dictionary<int, PetStatusData>());
			// This guard keeps the first row for each symbol and grade pair; without it, a
			// repeated pair would make Add throw.
			if (!m_petStatusDataDict[data.symbol].ContainsKey(data.grade))m_petStatusDataDict[data.symbol].Add(data.grade, data);
		}
	}

}

/// <summary>
/// Each stat (level-up cost, attack, hp) comes as a base, an add, an add_decrease and an
/// add_decrease_range value. This class only stores them and combines none of them.
/// </summary>
[System.Serializable]
public class PetStatusData
{
	public int symbol;
	public int grade;

	public int levelup_cost_type;
	public double levelup_cost;
	public double levelup_cost_add;
	public double levelup_cost_add_decrease;
	public double levelup_cost_add_decrease_range;

	public double attack;
	public double attack_add;
	public double attack_add_decrease;
	public double attack_add_decrease_range;

	public double hp;
	public double hp_add;
	public double hp_add_decrease;
	public double hp_add_decrease_range;

	static public PetStatusData LoadFromPlist(PList plist)
	{
		var data = new PetStatusData();

		data.symbol = (int)plist["symbol"];
		data.grade = (int)plist["grade"];
		data.levelup_cost_type = (int)plist["levelup_cost_type"];
		data.levelup_cost = (double)plist["levelup_cost"];
		data.levelup_cost_add = (double)plist["levelup_cost_add"];
		data.levelup_cost_add_decrease = (double)plist["levelup_cost_add_decrease"];
		data.levelup_cost_add_decrease_range = (double)plist["levelup_cost_add_decrease_range"];

		data.attack = (double)plist["attack"];
		data.attack_add = (double)plist["attack_add"];
		data.attack_add_decrease = (double)plist["attack_add_decrease"];
		data.attack_add_decrease_range = (double)plist["attack_add_decrease_range"];

		data.hp = (double)plist["hp"];
		data.hp_add = (double)plist["hp_add"];
		data.hp_add_decrease = (double)plist["hp_add_decrease"];
		data.hp_add_decrease_range = (double)plist["hp_add_decrease_range"];

		return data;
	}

}
