/*
 * Loads the store_package table into a dictionary of StorePackageData, keyed by each top-level
 * PList key parsed as an integer.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StorePackageDataStorage : LogicDataStorageBase
{
    private const string m_kPlistFileName = "store_package";

    private Dictionary<int, StorePackageData> m_storePackageDataDict;

    public StorePackageDataStorage(string path)
    {
        Load<StorePackageDataStorage>(path + m_kPlistFileName);
    }

    public Dictionary<int, StorePackageData> StorePackageDataDict
    {
        get { return m_storePackageDataDict; }
    }

    public override void Load(PList plist)
    {
        m_storePackageDataDict = new Dictionary<int, StorePackageData>();

        foreach (var node in plist)
        {
            // int.Parse throws on a non-numeric key, and Dictionary.Add throws if two keys parse
            // to the same number.
            m_storePackageDataDict.Add(int.Parse(node.Key), StorePackageData.LoadFromPlist((PList)node.Value));
        }
    }
}
