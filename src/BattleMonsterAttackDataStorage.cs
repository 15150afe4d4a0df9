/*
 * Loads the monster-attack table from the "battle_monsterattack" plist, sorts it by count, and
 * answers stat lookups for a given count. GetMonsterStats relies on the ascending order that Load
 * sets up.
 */
using System.Collections.Generic;

[System.Serializable]
public class BattleMonsterAttackDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "battle_monsterattack";

    List<BattleMonsterAttackData> m_battleMonsterAttackDataList;

    public BattleMonsterAttackDataStorage(string path)
    {
        Load<BattleMonsterAttackDataStorage>(path + m_kPlistFileName, true);
    }

    public List<BattleMonsterAttackData> BattleMonsterAttackDataList
    {
        get
        {
            return m_battleMonsterAttackDataList;
        }
    }

    public override void Load(PList plist)
    {
        m_battleMonsterAttackDataList = new List<BattleMonsterAttackData>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            BattleMonsterAttackData data = BattleMonsterAttackData.LoadFromPlist((PList)item.Value);
            m_battleMonsterAttackDataList.Add(data);
        }

        // Ascending count order lets GetMonsterStats take the first threshold that covers the
        // requested count.
        m_battleMonsterAttackDataList.Sort((x1, x2) => x1.count.CompareTo(x2.count));
    }

    public void GetMonsterStats(int count, out double attack, out double health, out bool isBoss)
    {
        attack = 1;
        health = 1;
        isBoss = false;

        bool applyData = false;

        for (int i = 0; i < m_battleMonsterAttackDataList.Count; ++i)
        {
            // The first row whose count is at least the request wins: with thresholds 10, 20 and
            // 30, a count of 15 picks the 20 row.
            if (count <= m_battleMonsterAttackDataList[i].count)
            {
                attack = m_battleMonsterAttackDataList[i].monster_attack;
                health = m_battleMonsterAttackDataList[i].monster_hp;
                isBoss = m_battleMonsterAttackDataList[i].boss_effect == 1;

                applyData = true;

                break;
            }
        }

        // Past the last threshold, for example 35, the last row's stats apply but isBoss stays
        // false; the list needs at least one row here.
        if (!applyData)
        {
            int index = m_battleMonsterAttackDataList.Count - 1;

            attack = m_battleMonsterAttackDataList[index].monster_attack;
            health = m_battleMonsterAttackDataList[index].monster_hp;
        }
    }
} 
