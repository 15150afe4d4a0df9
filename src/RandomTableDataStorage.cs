/*
 * Loads the random_table plist into RandomTableData keyed by integer id; each top-level value is
 * an array rather than a dictionary. Each array entry becomes a pair of its ratio and the whole
 * entry, kept in plist order.
 */
using UnityEngine;
using System.Collections.Generic;

using PelbeLor.Library;

[System.Serializable]
public class RandomTableDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "random_table"; 

	private Dictionary<int, RandomTableData> m_randomTableDataDict;

	public RandomTableDataStorage(string path)
	{
		Load<RandomTableDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, RandomTableData> RandomTableDataDict
	{
		get { return m_randomTableDataDict; }
	}
	public override void Load(PList plist)
	{
		m_randomTableDataDict = new Dictionary<int, RandomTableData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			int randomTableId = int.Parse(target.Key);
			// The value is cast with as List<object>, which yields null when the entry is not a
			// list.
			m_randomTableDataDict.Add(randomTableId, RandomTableData.LoadFromPlist(target.Value as List<object>));
		}

	}

}

[System.Serializable]
public class RandomTableData
{
	public List<Tuple< int, RandomTableTargetData>> probList;

	static public RandomTableData LoadFromPlist(List<object> targetList)
	{
		var data = new RandomTableData();
		data.probList = new List<Tuple< int, RandomTableTargetData>>();

		foreach (var target in targetList)
		{
			RandomTableTargetData targetData = RandomTableTargetData.LoadFromPlist(target as PList);

			// The ratio is copied into the pair's first value, so it is held both there and inside
			// the entry. Ratios are stored as given; nothing here sums or normalizes them.
			data.probList.Add(new Tuple<int, RandomTableTargetData>(targetData.ratio, targetData));
		}

		return data;
	}

}


[System.Serializable]
public class RandomTableTargetData
{
	public int ratio;
	public int target;
	public int option;
	public double count;

	static public RandomTableTargetData LoadFromPlist(PList plist)
	{
		return new RandomTableTargetData()
		{
			ratio = (int)plist["ratio"],
			target = (int)plist["target"],
			option = (int)plist["option"],
			count = (double)plist["count"],
		};
	}
}
