/*
 * Loads the store_product table into StoreProductData objects keyed by the integer form of each
 * top-level PList key. StoreProductData.LoadFromPlist copies each row field by field, and it turns
 * the start and end time strings into DateTime values.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StoreProductDataStorage : LogicDataStorageBase
{
    private const string m_kPlistFileName = "store_product";

    private Dictionary<int, StoreProductData> m_storeProductDataDict;

    public StoreProductDataStorage(string path)
    {
        Load<StoreProductDataStorage>(path + m_kPlistFileName);
    }

    public Dictionary<int, StoreProductData> StoreProductDataDict
    {
        get { return m_storeProductDataDict; }
    }

    /// <summary>
    /// Builds a new dictionary on each call, so reloading replaces the earlier entries rather than
    /// merging with them.
    /// </summary>
    public override void Load(PList plist)
    {
        m_storeProductDataDict = new Dictionary<int, StoreProductData>();

        foreach (var node in plist)
        {
            // int.Parse throws on a non-numeric key, and Add throws on a key that repeats.
            m_storeProductDataDict.Add(int.Parse(node.Key), StoreProductData.LoadFromPlist((PList)node.Value));
        }
    }
}

/// <summary>
/// One purchasable store item: what it grants and any bonus, its cost, stock, cooldown and sale
/// window.
/// </summary>
[System.Serializable]
public class StoreProductData
{
    /// <summary>
    /// Read from the row itself, separate from the dictionary key it is stored under.
    /// </summary>
    public int store_id;
    public string name;
    public int type;
    public int type_id;
    public int count;
    public int bonus_type;
    public int bonus_type_id;
    public int bonus_count;
    public int rate_group;
    public int rate;
    public int cost_type;
    public int cost_value;
    public int stock_type;
    public int stock;
    public string icon;
    public int cost_cooltime;
    public System.DateTime start_time;
    public System.DateTime end_time;
    public int open;

    public StoreProductData()
    {

    }

    public static StoreProductData LoadFromPlist(PList plist)
    {
        StoreProductData storeProductData = new StoreProductData();

        storeProductData.store_id = (int)plist["store_id"];
        storeProductData.name = (string)plist["name"];
        storeProductData.type = (int)plist["type"];
        storeProductData.type_id = (int)plist["type_id"];
        storeProductData.count = (int)plist["count"];
        storeProductData.bonus_type = (int)plist["bonus_type"];
        storeProductData.bonus_type_id = (int)plist["bonus_type_id"];
        storeProductData.bonus_count = (int)plist["bonus_count"];
        storeProductData.rate_group = (int)plist["rate_group"];
        storeProductData.rate = (int)plist["rate"];
        storeProductData.cost_type = (int)plist["cost_type"];
        storeProductData.cost_value = (int)plist["cost_value"];
        storeProductData.stock_type = (int)plist["stock_type"];
        storeProductData.stock = (int)plist["stock"];
        storeProductData.icon = (string)plist["icon"];
        storeProductData.cost_cooltime = (int)plist["cost_cooltime"];
        // Convert.ToDateTime parses using the current thread culture, so the same date text can
        // read differently on devices with different regional settings; a null string gives
        // DateTime.MinValue.
        storeProductData.start_time = System.Convert.ToDateTime((string)plist["start_time"]);
        storeProductData.end_time = System.Convert.ToDateTime((string)plist["end_time"]);
        storeProductData.open = (int)plist["open"];
        return storeProductData;
    }
}
