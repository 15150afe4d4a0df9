/*
 * Loads the store_iap plist into StoreIAPData keyed by integer id, and builds a reverse map from
 * store product id strings to that id. The reverse map is filled row by row, as each row is added.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class StoreIAPDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "store_iap"; 

	private Dictionary<int, StoreIAPData> m_storeIAPDataDict;
	/// <summary>
	/// Maps each google, google_plus, apple and apple_plus product id to its row id. When two rows
	/// share a product id, the row loaded first keeps it.
	/// </summary>
	private Dictionary<string, int> m_productIds; 

	public StoreIAPDataStorage(string path)
	{
		Load<StoreIAPDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, StoreIAPData> StoreIAPDataDict
	{
		get { return m_storeIAPDataDict; }
	}

	public Dictionary<string, int> ProductIds
	{
		get { return m_productIds; }
	}

	public override void Load(PList plist)
	{
		m_storeIAPDataDict = new Dictionary<int, StoreIAPData>();
		m_productIds = new Dictionary<string, int>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			StoreIAPData data = StoreIAPData.LoadFromPlist(target.Value as PList);
			int id = int.Parse(target.Key);
			m_storeIAPDataDict.Add(id, data);
			setStoreIAPProductIdDictionary(id, data);
		}
	}

	/// <summary>
	/// Dictionary.ContainsKey throws on a null key, so all four product id fields must be non-null.
	/// </summary>
	void setStoreIAPProductIdDictionary(int id, StoreIAPData data)
	{
		if (!m_productIds.ContainsKey(data.google)) m_productIds.Add(data.google, id);
		if (!m_productIds.ContainsKey(data.google_plus)) m_productIds.Add(data.google_plus, id);
		if (!m_productIds.ContainsKey(data.apple)) m_productIds.Add(data.apple, id);
		if (!m_productIds.ContainsKey(data.apple_plus)) m_productIds.Add(data.apple_plus, id);
	}
}
