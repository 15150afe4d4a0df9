/*
 * Reads store package rows from a PList. Each StorePackageData holds its display and purchase
 * fields plus a list of StorePackageContentData, one per node in the nested store_package_contents
 * array. StorePackageData.LoadFromPlist calls StorePackageContentData.LoadFromPlist for each node,
 * so one call builds the whole package.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StorePackageData
{
    public string name;
    public string desc;
    public int order;
    public int buy_type;
    public int buy_value;
    public string icon;
    public int iap_id;
    public int open;

    /// <summary>
    /// Filled only by LoadFromPlist; a package loaded that way always has a list, empty when the
    /// array has no nodes.
    /// </summary>
    public List<StorePackageContentData> contents;

    public StorePackageData()
    {

    }

    public static StorePackageData LoadFromPlist(PList plist)
    {
        StorePackageData storePackageData = new StorePackageData();

        storePackageData.name = (string)plist["name"];
        storePackageData.desc = (string)plist["desc"];
        storePackageData.order = (int)plist["order"];
        storePackageData.buy_type = (int)plist["buy_type"];
        storePackageData.buy_value = (int)plist["buy_value"];
        storePackageData.icon = (string)plist["icon"];
        storePackageData.iap_id = (int)plist["iap_id"];
        storePackageData.open = (int)plist["open"];
        
        storePackageData.contents = new List<StorePackageContentData>();
        // The value must be a List<object> whose elements are PList nodes; each element is cast to
        // PList before it is parsed.
        List<object> contentList = (List<object>)plist["store_package_contents"];
        foreach (var node in contentList)
        {
            storePackageData.contents.Add(StorePackageContentData.LoadFromPlist((PList)node));
        }

        return storePackageData;
    }
}

/// <summary>
/// One item granted by a package: how it is given and which reward, with what count.
/// </summary>
public class StorePackageContentData
{
    public int give_type;
    public int give_value;
    public int reward_type;
    public int reward_product;
    /// <summary>
    /// A double, unlike the integer fields, so the key must hold a boxed double for the cast below
    /// to succeed.
    /// </summary>
    public double reward_count;
    public int mail;

    public StorePackageContentData()
    {

    }

    public static StorePackageContentData LoadFromPlist(PList plist)
    {
        StorePackageContentData storePackageContentData = new StorePackageContentData();

        storePackageContentData.give_type = (int)plist["give_type"];
        storePackageContentData.give_value = (int)plist["give_value"];
        storePackageContentData.reward_type = (int)plist["reward_type"];
        storePackageContentData.reward_product = (int)plist["reward_product"];
        storePackageContentData.reward_count = (double)plist["reward_count"];
        storePackageContentData.mail = (int)plist["mail"];

        return storePackageContentData;
    }
}
