/*
 * Loads the loading tip table into a dictionary keyed by row id. Load starts from a new
 * dictionary, so a second call replaces the earlier rows, and the property hands out that live
 * dictionary itself.
 */
using System.Collections.Generic;

[System.Serializable]
public class LoadingTipDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "loading_tip";

	private Dictionary<int, LoadingTipData> m_loadingTipDataDict;

	public LoadingTipDataStorage(string path)
	{
		Load<LoadingTipDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, LoadingTipData> LoadingTipDataDict
	{
		get { return m_loadingTipDataDict; }
	}

	public override void Load(PList plist)
	{
		m_loadingTipDataDict = new Dictionary<int, LoadingTipData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			m_loadingTipDataDict.Add(int.Parse(target.Key), LoadingTipData.LoadFromPlist(target.Value as PList));
		}
	}
}
