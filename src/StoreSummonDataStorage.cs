/*
 * Loads the store_summon table into StoreSummonData objects and indexes them two ways: by id, and
 * by group as lists. Both dictionaries hold references to the same objects, so a change made
 * through one index shows in the other. Load copies each top-level key into the data's id field,
 * because the row's own fields do not include it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StoreSummonDataStorage : LogicDataStorageBase
{
    private const string m_kPlistFileName = "store_summon";
    /// <summary>
    /// Group number to the summons in that group, in the order the PList enumerates them.
    /// </summary>
    private Dictionary<int, List<StoreSummonData>> m_storeSummonDataGroupDict;
    /// <summary>
    /// Summon id to its single entry.
    /// </summary>
    private Dictionary<int, StoreSummonData> m_storeSummonDataDict;

    public StoreSummonDataStorage(string path)
    {
        Load<StoreSummonDataStorage>(path + m_kPlistFileName);
    }

    public Dictionary<int, List<StoreSummonData>> StoreSummonGroupDataDict
    {
        get { return m_storeSummonDataGroupDict; }
    }

    public Dictionary<int, StoreSummonData> StoreSummonDataDict
    {
        get { return m_storeSummonDataDict; }
    }

    public override void Load(PList plist)
    {
        m_storeSummonDataGroupDict = new Dictionary<int, List<StoreSummonData>>();
        m_storeSummonDataDict = new Dictionary<int, StoreSummonData>();

        foreach (var node in plist)
        {
            int id = int.Parse(node.Key);
            var data = StoreSummonData.LoadFromPlist((PList)node.Value);
            // The id comes from the parsed top-level key, not from the row.
            data.id = id;

            // A group's list is created the first time the group appears. Example: keys 1, 2, 3
            // with groups 10, 10, 20 give {10: [1, 2], 20: [3]}.
            if (!m_storeSummonDataGroupDict.ContainsKey(data.group))
            {
                m_storeSummonDataGroupDict.Add(data.group, new List<StoreSummonData>());
            }

            m_storeSummonDataGroupDict[data.group].Add(data);
            // Add throws on a repeated id, and by then the entry has already been added to its
            // group list.
            m_storeSummonDataDict.Add(data.id, data);
        }
    }
}
[System.Serializable]
public class StoreSummonData
{
    public int id;
    public string name;
    public string desc;
    public string icon;
    public int group;
    public int free_able;
    public int free_cooltime;
    public int product;
    public int count;
    public int gacha_min_grade;
    public int gacha_max_grade;
    public int bonus_type;
    public int bonus_product;
    public int bonus_count;
    public int bonus_gacha_min_grade;
    public int bonus_gacha_max_grade;
    public int cost_type;
    public int cost_value;
    public int open;

    public StoreSummonData()
    {

    }

    /// <summary>
    /// Most keys are required casts; only the four grade keys are optional.
    /// </summary>
    public static StoreSummonData LoadFromPlist(PList plist)
    {
        StoreSummonData temp = new StoreSummonData();

        temp.group = (int)plist["group"];
        temp.name = (string)plist["name"];
        temp.desc = (string)plist["desc"];
        temp.icon = (string)plist["icon"];

        temp.group = (int)plist["group"];
        temp.free_able = (int)plist["free_able"];
        temp.free_cooltime = (int)plist["free_cooltime"];
        temp.product = (int)plist["product"];
        temp.count = (int)plist["count"];
        // A missing grade key is read as 0.
        temp.gacha_min_grade = (plist.ContainsKey("gacha_min_grade")) ? (int)plist["gacha_min_grade"] : 0;
        temp.gacha_max_grade = (plist.ContainsKey("gacha_max_grade")) ? (int)plist["gacha_max_grade"] : 0;
        temp.bonus_type = (int)plist["bonus_type"];
        temp.bonus_product = (int)plist["bonus_product"];
        temp.bonus_count = (int)plist["bonus_count"];
        temp.bonus_gacha_min_grade = (plist.ContainsKey("bonus_gacha_min_grade")) ? (int)plist["bonus_gacha_min_grade"] : 0;
        temp.bonus_gacha_max_grade = (plist.ContainsKey("bonus_gacha_max_grade")) ? (int)plist["bonus_gacha_max_grade"] : 0;
        temp.cost_type = (int)plist["cost_type"];
        temp.cost_value = (int)plist["cost_value"];
        temp.open = (int)plist["open"];
        return temp;
    }
}
