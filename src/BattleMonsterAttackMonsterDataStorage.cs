/*
 * Loads the "battle_monsterattack_monster" plist into a list of rows and, alongside it, a list of
 * the distinct monster ids in the order they are first met.
 */
using System.Collections.Generic;

[System.Serializable]
public class BattleMonsterAttackMonsterDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "battle_monsterattack_monster";

    List<BattleMonsterAttackMonsterData> m_battleMonsterAttackMonsterDataList;
    List<int> m_monsterIdList;

    public BattleMonsterAttackMonsterDataStorage(string path)
    {
        Load<BattleMonsterAttackMonsterDataStorage>(path + m_kPlistFileName, true);
    }

    public List<BattleMonsterAttackMonsterData> BattleMonsterAttackMonsterDataList
    {
        get
        {
            return m_battleMonsterAttackMonsterDataList;
        }
    }

    public List<int> MonsterIdList
    {
        get
        {
            return m_monsterIdList;
        }
    }

    public override void Load(PList plist)
    {
        // Both lists are recreated on every Load, so a reload drops earlier contents.
        m_battleMonsterAttackMonsterDataList = new List<BattleMonsterAttackMonsterData>();
        m_monsterIdList = new List<int>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            BattleMonsterAttackMonsterData data = BattleMonsterAttackMonsterData.LoadFromPlist((PList)item.Value);
            m_battleMonsterAttackMonsterDataList.Add(data);

            // Duplicate ids are kept in the row list but added to the id list once: rows 5, 7, 5
            // give ids 5, 7.
            if (!m_monsterIdList.Contains(data.monster_id))
            {
                m_monsterIdList.Add(data.monster_id);
            }
        }
    }
}
