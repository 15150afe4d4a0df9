/*
 * Loads the monster_pos_group plist into rows keyed by id and also groups the rows by dungeon
 * type. Each group is sorted by last_stage_id, so its list forms ascending level bands. Two query
 * methods walk those band lists: one compounds per-level attack and hp multipliers, and the other
 * compounds a kill reward rate. Both read the lists through the LogicDataManager singleton rather
 * than through this instance, so the manager's storage must already be loaded.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class MonsterPosGroupDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "monster_pos_group"; 

	private Dictionary<int, MonsterPosGroupData> m_monsterPosGroupDataDict;

	/// <summary>
	/// Rows grouped per dungeon type. After Load, each list is ordered by ascending last_stage_id,
	/// and both query methods treat consecutive entries as consecutive level bands.
	/// </summary>
	private Dictionary<DungeonType, List<MonsterPosGroupData>> m_dungeonTypeMonsterPosGroupDataDict; 

	public MonsterPosGroupDataStorage(string path)
	{
		Load<MonsterPosGroupDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, MonsterPosGroupData> MonsterPosGroupDataDict
	{
		get { return m_monsterPosGroupDataDict; }
	}

	public Dictionary<DungeonType, List<MonsterPosGroupData>> DungeonTypeMonsterPosGroupDataDict
	{
		get { return m_dungeonTypeMonsterPosGroupDataDict; }
	}

	public override void Load(PList plist)
	{
		m_monsterPosGroupDataDict = new Dictionary<int, MonsterPosGroupData>();
		m_dungeonTypeMonsterPosGroupDataDict = new Dictionary<DungeonType, List<MonsterPosGroupData>>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			MonsterPosGroupData data = MonsterPosGroupData.LoadFromPlist(target.Value as PList);

			m_monsterPosGroupDataDict.Add(int.Parse(target.Key), data);

			// The raw dungeon_type integer is cast to DungeonType. The list for a type is created
			// the first time that type appears.
			var dungeonType = (DungeonType)data.dungeon_type;
			if (!m_dungeonTypeMonsterPosGroupDataDict.ContainsKey(dungeonType))
				m_dungeonTypeMonsterPosGroupDataDict.Add(dungeonType, new List<MonsterPosGroupData>());
			m_dungeonTypeMonsterPosGroupDataDict[dungeonType].Add(data);
		}

		// 던전 난이도 정렬
		int dungeonEnumSize = (int)DungeonType.kSize;
		// Sorting covers only the enum values 0 up to kSize - 1, so a list under any other cast
		// value stays in plist order.
		for (int i = 0; i < dungeonEnumSize; ++i)
		{
			var dungeonType = (DungeonType)i;
			if (m_dungeonTypeMonsterPosGroupDataDict.ContainsKey(dungeonType))
				m_dungeonTypeMonsterPosGroupDataDict[dungeonType].Sort((MonsterPosGroupData x1, MonsterPosGroupData x2) => x1.last_stage_id.CompareTo(x2.last_stage_id) );
		}

	}

	/// <summary>
	/// Returns the cumulative attack and hp multipliers for reaching a level. Every step from level
	/// 1 upward applies the factor of the band that contains it; past the last band, that band's
	/// factor keeps applying. Level 1 or lower returns 1.0 for both.
	/// </summary>
	public void GetAdjustDungeonLevelValue(DungeonType dungeonType, int level, out double atk, out double hp)
	{
		atk = 1.0;
		hp = 1.0;

		int index = 0;

		// The dictionary indexer throws KeyNotFoundException when no row has this dungeon type.
		List<MonsterPosGroupData> monsterPosGroupDataList = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.MonsterPosGroupDataStorage.DungeonTypeMonsterPosGroupDataDict[dungeonType];
		for (int lv = 2 ; lv <= level ; ++lv)
		{
			// Every band but the last ends at its last_stage_id, or at level if that comes first,
			// and the last band always runs to level. Example: bands ending at 10 and 20 with
			// level 15 first give exponent 10 - 1 = 9 for band 0, covering levels 2 to 10. The
			// next pass starts at lv 11 on the last band and gives exponent 15 - 10 = 5.
			int last_level = index + 1 < monsterPosGroupDataList.Count ? System.Math.Min(level, monsterPosGroupDataList[index].last_stage_id) : level;
			atk = atk * System.Math.Pow(monsterPosGroupDataList[index].monster_atk_add, last_level - (lv-1));
			hp = hp * System.Math.Pow(monsterPosGroupDataList[index].monster_hp_add, last_level - (lv-1));

			// Jumps lv to the end of the band just applied; the loop's ++lv then starts the next
			// band at the following level.
			lv = last_level;

			++index;
		}
	}

	/// <summary>
	/// Multiplies, for each level from 1 to dungeonLevel, the kNormal band's monsterkill_cost_add
	/// taken as a percentage (value * 0.01). Once a level passes a band's last_stage_id, the method
	/// moves to the next band. Example: bands ending at 10 and 20 with 110 and 120, at level 12,
	/// give 1.1^10 * 1.2^2. A dungeonLevel below 1 returns 1.
	/// </summary>
	public double GetNormalDungeonMonsterKillRewardRate(int dungeonLevel)
	{
		List<MonsterPosGroupData> monsterPosGroupDataList = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.MonsterPosGroupDataStorage.DungeonTypeMonsterPosGroupDataDict[DungeonType.kNormal];
		int index = 0;
		double rate = 1;

		for (int level = 1 ; level <= dungeonLevel ; ++level)
		{
			if (level <= monsterPosGroupDataList[index].last_stage_id)
			{
				rate *= monsterPosGroupDataList[index].monsterkill_cost_add * 0.01;
			}
			else
			{
				// Past the last band's last_stage_id, index stays on the last band and that band's
				// factor keeps applying at every further level.
				if ( index+1 < monsterPosGroupDataList.Count )
				{
					index++;
					rate *= monsterPosGroupDataList[index].monsterkill_cost_add * 0.01; 
				}else
				{
					rate *= monsterPosGroupDataList[index].monsterkill_cost_add * 0.01;
				}
			}
		}

		return rate;
	}

}

/// <summary>
/// One row of the table. Each key read below must hold a boxed value of exactly the cast type,
/// because unboxing to any other type throws.
/// </summary>
[System.Serializable]
public class MonsterPosGroupData
{
	public int last_stage_id;
	public int dungeon_type;
	public int monster_count;
	public int background;
	public int camera_type;
	public float camera_size;

	public double monster_atk_add;
	public double monster_hp_add;
	public double atk_add;
	public double hp_add;
	public double resurrection_add;
	public double monsterkill_cost_add;
	public int monster_group_id;

	public static MonsterPosGroupData LoadFromPlist(PList plist)
	{
		var data = new MonsterPosGroupData();

		data.last_stage_id = (int)plist["last_stage_id"];
		data.dungeon_type = (int)plist["dungeon_type"];
		data.monster_count = (int)plist["monster_count"];
		data.background = (int)plist["background"];
		data.camera_type = (int)plist["camera_type"];
		// camera_size is unboxed as float, so its plist value must be a boxed float, not a double.
		data.camera_size = (float)plist["camera_size"];

		data.monster_atk_add = (double)plist["monster_atk_add"];
		data.monster_hp_add = (double)plist["monster_hp_add"];
		data.atk_add = (double)plist["atk_add"];
		data.hp_add = (double)plist["hp_add"];
		data.resurrection_add = (double)plist["resurrection_add"];
		data.monsterkill_cost_add = (double)plist["monsterkill_cost_add"];

		data.monster_group_id = (int)plist["monster_group_id"];

		return data;
	}

}
