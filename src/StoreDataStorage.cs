/*
 * Loads the store plist into StoreData rows keyed by integer id. Each row names a store and gives
 * two product rate groups with their counts, plus a gacha group.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class StoreDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "store"; 

	private Dictionary<int, StoreData> m_storeDataDict;

	public StoreDataStorage(string path)
	{
		Load<StoreDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, StoreData> StoreDataDict
	{
		get { return m_storeDataDict; }
	}
	public override void Load(PList plist)
	{
		m_storeDataDict = new Dictionary<int, StoreData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			// int.Parse throws on a non-numeric key, and Add throws on a repeated one.
			m_storeDataDict.Add(int.Parse(target.Key), StoreData.LoadFromPlist(target.Value as PList));
		}
	}

}

[System.Serializable]
public class StoreData
{
	public string name;
	public int product_rate_group_1;
	public int product_count_1;
	public int product_rate_group_2;
	public int product_count_2;
	public int gacha_group;

	/// <summary>
	/// Every key is required. name uses a reference cast, and the other fields are unboxed to int.
	/// </summary>
	static public StoreData LoadFromPlist(PList plist)
	{
		return new StoreData()
		{
			name = (string)plist["name"],
			product_rate_group_1 = (int)plist["product_rate_group_1"],
			product_count_1 = (int)plist["product_count_1"],
			product_rate_group_2 = (int)plist["product_rate_group_2"],
			product_count_2 = (int)plist["product_count_2"],
			gacha_group = (int)plist["gacha_group"],
		};
	}
}
