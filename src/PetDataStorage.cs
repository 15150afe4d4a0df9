/*
 * Loads the pet plist into PetData rows keyed by the integer value of each top-level key, and
 * writes that value into each row's id. Each row also holds per-grade stat rows keyed by grade,
 * plus a flat list of motion values gathered from the pet_motion array. PetGradeData stores a few
 * stats and the revive cost as BigInteger.
 */
using UnityEngine;
using System.Collections.Generic;

using PelbeLor.Library;

[System.Serializable]
public class PetDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "pet"; 

	private Dictionary<int, PetData> m_petDataDict;

	public PetDataStorage(string path)
	{
		Load<PetDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, PetData> PetDataDict
	{
		get { return m_petDataDict; }
	}
	public override void Load(PList plist)
	{
		m_petDataDict = new Dictionary<int, PetData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			int targetPetID = int.Parse (target.Key);

			PetData data = PetData.LoadFromPlist(target.Value as PList);
			// id is not read from the row's dictionary. It comes only from the outer key, so
			// LoadFromPlist on its own leaves it at 0.
			data.id = targetPetID;
			m_petDataDict.Add(targetPetID, data);
		}
	}

}

[System.Serializable]
public class PetData
{
	public int id;

	public int max_grade;
	public string name;
	public int pet_type;
	public string desc;
	public int show_guide;
	public int symbol;
	public int base_grade;
	public int random_table;
	
	public string texture;
	public string portrait;

	/// <summary>
	/// Filled from the plist key "default".
	/// </summary>
	public int default_pet = 0;
	public int piercing; // 관통 여부

	// 영입 등급 범위
	public int gacha_min_grade;
	public int gacha_max_grade;

	public Dictionary<int, PetGradeData> gradeData;

	public List<float> monster_motion;

	static public PetData LoadFromPlist(PList plist)
	{
		var data = new PetData();

		data.name = (string)plist["name"];
		data.pet_type = (int)plist["pet_type"];
		data.desc = (string)plist["desc"];
		data.show_guide = (int)plist["show_guide"];
		data.symbol = (int)plist["symbol"];
		data.base_grade = (int)plist["base_grade"];

		data.texture = (string)plist["texture"];
		data.portrait = (string)plist["portrait"];
		data.default_pet = (int)plist["default"];
		data.max_grade = (int)plist["max_grade"];
		data.random_table = (int)plist["random_table"];
		data.piercing = (int)plist["piercing"];
		// The gacha grade bounds are optional keys and become 0 when absent.
		data.gacha_min_grade = plist.ContainsKey("gacha_min_grade") ? (int)plist["gacha_min_grade"] : 0;
		data.gacha_max_grade = plist.ContainsKey("gacha_max_grade") ? (int)plist["gacha_max_grade"] : 0;

		data.gradeData = new Dictionary<int, PetGradeData>();
		// pet_grade is a list of grade rows, and a repeated grade within one pet makes Add throw.
		List<object> grade_list = plist["pet_grade"] as List<object>;
		foreach (var target in grade_list)
		{
			PetGradeData gradeData = PetGradeData.LoadFromPlist(target as PList);
			data.gradeData.Add(gradeData.grade, gradeData);
		}

		data.monster_motion = new List<float>();
		// Each pet_motion entry is a dictionary whose values are appended in its enumeration
		// order, so entries holding 3 and 2 values give a flat list of 5. Each value must be a
		// boxed float.
		List<object> monster_motion_list = plist["pet_motion"] as List<object>;
		foreach (var target in monster_motion_list)
		{
			foreach (var target2 in target as PList)
			{
				data.monster_motion.Add((float)target2.Value);				
			}
		}
		return data;
	}
}

public class PetGradeData
{
	public int grade;
	public int max_level;
	public double attack;
	public double attack_add;
	public double hp;
	public double hp_add;
	/// <summary>
	/// These three stats are read as int and wrapped in BigInteger.
	/// </summary>
	public BigInteger attack_range;
	public BigInteger attack_delay;
	public BigInteger move_speed;
	public int passive;
	public int levelup_cost_type;
	public double levelup_cost;
	public double levelup_cost_add;
	public int gradeup_pet_type;
	public int gradeup_pet_cost;
	public int gradeup_cost_type;
	public double gradeup_cost;
	public int revive_cooltime;
	public int revive_cost_type;
	public BigInteger revive_cost;
	public int sell_reward_type;
	public double sell_reward;

	/// <summary>
	/// revive_cost goes from double to BigInteger through text: ToString("0") formats it with no
	/// decimals, so 1234.6 becomes "1235". Those digits are then passed to BigInteger together with
	/// 10.
	/// </summary>
	static public PetGradeData LoadFromPlist(PList plist)
	{
		return new PetGradeData()
		{
			grade = (int)plist["grade"],
			max_level = (int)plist["max_level"],
			attack = (double)plist["attack"],
			attack_add = (double)plist["attack_add"],
			hp = (double)plist["hp"],
			hp_add = (double)plist["hp_add"],
			attack_range = new BigInteger((int)plist["attack_range"]),
			attack_delay = new BigInteger((int)plist["attack_delay"]),
			move_speed = new BigInteger((int)plist["move_speed"]),
			passive = (int)plist["passive"],
			levelup_cost_type = (int)plist["levelup_cost_type"],
			levelup_cost = (double)plist["levelup_cost"],
			levelup_cost_add = (double)plist["levelup_cost_add"],
			gradeup_pet_type = (int)plist["gradeup_pet_type"],
			gradeup_pet_cost = (int)plist["gradeup_pet_cost"],
			gradeup_cost_type = (int)plist["gradeup_cost_type"],
			gradeup_cost = (double)plist["gradeup_cost"],
			revive_cooltime = (int)plist["revive_cooltime"],
			revive_cost_type = (int)plist["revive_cost_type"],
			revive_cost = new BigInteger(((double)plist["revive_cost"]).ToString("0"), 10),
			sell_reward_type = (int)plist["sell_reward_type"],
			sell_reward = (double)plist["sell_reward"],
		};
	}
}
