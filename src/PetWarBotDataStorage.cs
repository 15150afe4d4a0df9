/*
 * Loads the petwarbot plist into PetWarBotData rows keyed by the integer value of each top-level
 * key. Each row holds a nickname, a score and four fixed pet slots, each given as an id, a grade
 * and a level.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PetWarBotDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "petwarbot"; 

	private Dictionary<int, PetWarBotData> m_petWarBotDataDict;

	public PetWarBotDataStorage(string path)
	{
		Load<PetWarBotDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, PetWarBotData> PetWarBotDataDict
	{
		get { return m_petWarBotDataDict; }
	}
	public override void Load(PList plist)
	{
		m_petWarBotDataDict = new Dictionary<int, PetWarBotData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			// A non-numeric key makes int.Parse throw and a repeated id makes Add throw, and
			// either one stops the whole load.
			int id = int.Parse(target.Key);
			m_petWarBotDataDict.Add(id, PetWarBotData.LoadFromPlist(target.Value as PList));
		}

	}

}

[System.Serializable]
public class PetWarBotData
{
	public string nickname;
	public int score;

	public int pet1_id;
	public int pet1_grade;
	public int pet1_level;

	public int pet2_id;
	public int pet2_grade;
	public int pet2_level;

	public int pet3_id;
	public int pet3_grade;
	public int pet3_level;

	public int pet4_id;
	public int pet4_grade;
	public int pet4_level;

	/// <summary>
	/// All fourteen keys are required and unboxed to the exact types shown. The four slots are flat
	/// fields rather than a list, so the slot count is fixed by these fields.
	/// </summary>
	static public PetWarBotData LoadFromPlist(PList plist)
	{
		return new PetWarBotData()
		{
			nickname = (string)plist["nickname"],
			score = (int)plist["score"],
			pet1_id = (int)plist["pet1_id"],
			pet1_grade = (int)plist["pet1_grade"],
			pet1_level = (int)plist["pet1_level"],
			pet2_id = (int)plist["pet2_id"],
			pet2_grade = (int)plist["pet2_grade"],
			pet2_level = (int)plist["pet2_level"],
			pet3_id = (int)plist["pet3_id"],
			pet3_grade = (int)plist["pet3_grade"],
			pet3_level = (int)plist["pet3_level"],
			pet4_id = (int)plist["pet4_id"],
			pet4_grade = (int)plist["pet4_grade"],
			pet4_level = (int)plist["pet4_level"],
		};
	}
}
