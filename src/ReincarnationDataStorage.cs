/*
 * Loads the resurrection plist into ReincarnationData rows keyed by integer id and records the
 * largest id loaded.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class ReincarnationDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "resurrection"; 

	/// <summary>
	/// Largest id loaded. It stays 0 when the plist is empty or every id is 0 or below, because it
	/// starts at 0.
	/// </summary>
	public int maximumReincarnationDataId = 0;
	private Dictionary<int, ReincarnationData> m_reincarnationDataDict;

	public ReincarnationDataStorage(string path)
	{
		Load<ReincarnationDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, ReincarnationData> ReincarnationDataDict
	{
		get { return m_reincarnationDataDict; }
	}
	public override void Load(PList plist)
	{
		m_reincarnationDataDict = new Dictionary<int, ReincarnationData>();

		// Reset before the loop so that a repeated Load does not keep a maximum from an earlier
		// file.
		maximumReincarnationDataId = 0;

		foreach (KeyValuePair<string, object> target in plist)
		{
			int id = int.Parse (target.Key);
			m_reincarnationDataDict.Add(id, ReincarnationData.LoadFromPlist(target.Value as PList));

			if (maximumReincarnationDataId < id)
				maximumReincarnationDataId = id;
		}

	}

}

[System.Serializable]
public class ReincarnationData
{
	public int resurrection_count;
	public int passive_group;

	static public ReincarnationData LoadFromPlist(PList plist)
	{
		return new ReincarnationData()
		{
			resurrection_count = (int)plist["resurrection_count"],
			passive_group = (int)plist["passive_group"],
		};
	}
}
