/*
 * Loads the "battle_total" plist and groups its rows by dungeon type, so each DungeonType key maps
 * to all rows naming it.
 */
using System.Collections.Generic;

[System.Serializable]
public class BattleTotalDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "battle_total";

    Dictionary<DungeonType, List<BattleTotalData>> m_battleTotalDataDict;

    public BattleTotalDataStorage(string path)
    {
        Load<BattleTotalDataStorage>(path + m_kPlistFileName, true);
    }

    public Dictionary<DungeonType, List<BattleTotalData>> BattleTotalDataDict
    {
        get
        {
            return m_battleTotalDataDict;
        }
    }

    public override void Load(PList plist)
    {
        m_battleTotalDataDict = new Dictionary<DungeonType, List<BattleTotalData>>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            BattleTotalData data = BattleTotalData.LoadFromPlist((PList)item.Value);

            // The int is cast to the enum without validation, so an undefined number still becomes
            // its own key.
            DungeonType dungeonType = (DungeonType)data.dungeon_type;

            if (!m_battleTotalDataDict.ContainsKey(dungeonType))
            {
                m_battleTotalDataDict.Add(dungeonType, new List<BattleTotalData>());
            }

            // Rows stay in plist enumeration order within each group; nothing sorts them.
            m_battleTotalDataDict[dungeonType].Add(data);
        }
    }
}
