/*
 * Loads the treasure table into TreasureData objects keyed by each top-level PList key parsed as
 * an integer, and counts the entries as they are added.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TreasureDataStorage : LogicDataStorageBase
{
    private const string m_kPlistFileName = "treasure";

    /// <summary>
    /// After Load this equals the dictionary's Count, because it grows only after each successful
    /// Add.
    /// </summary>
    public int treasureCount;

    private Dictionary<int, TreasureData> m_treasureDataDict;

    public TreasureDataStorage(string path)
    {
        Load<TreasureDataStorage>(path + m_kPlistFileName);
    }

    public Dictionary<int, TreasureData> TreasureDataDict
    {
        get { return m_treasureDataDict; }
    }

    public override void Load(PList plist)
    {
        m_treasureDataDict = new Dictionary<int, TreasureData>();

        // Reset along with the new dictionary so a reload does not add to the earlier count.
        treasureCount = 0;
        foreach (var node in plist)
        {
            // int.Parse throws on a non-numeric key and Add throws on a repeated one; in either
            // case the count stops at the rows already added.
            m_treasureDataDict.Add(int.Parse(node.Key), TreasureData.LoadFromPlist((PList)node.Value));

            treasureCount++;
        }
    }
}

[System.Serializable]
public class TreasureData
{
    public string name;
    public int show_guide;
    public int passive;
    public int buy_cost_type;
    public double buy_cost;
    public string icon;
    public int default_treasure;
    public int sell_reward_type;
    public double sell_reward;
    public int sell_cost_type;
    public double sell_cost;

    public TreasureData()
    {

    }

    public static TreasureData LoadFromPlist(PList plist)
    {
        TreasureData treasureData = new TreasureData();

        treasureData.name = (string)plist["name"];
        treasureData.show_guide = (int)plist["show_guide"];
        treasureData.passive = (int)plist["passive"];
        treasureData.buy_cost_type = (int)plist["buy_cost_type"];
        treasureData.buy_cost = (double)plist["buy_cost"];
        treasureData.icon = (string)plist["icon"];
        // Read from the key "default"; the field has a different name because default is a C#
        // keyword.
        treasureData.default_treasure = (int)plist["default"];
        treasureData.sell_reward_type = (int)plist["sell_reward_type"];
        treasureData.sell_reward = (double)plist["sell_reward"];
        treasureData.sell_cost_type = (int)plist["sell_cost_type"];
        treasureData.sell_cost = (double)plist["sell_cost"];
        return treasureData;
    }
}
