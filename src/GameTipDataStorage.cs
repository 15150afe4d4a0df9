/*
 * Loads the game tip table into a dictionary keyed by row id. Each plist key must parse with
 * int.Parse, and two keys that parse alike, such as 1 and 01, make Dictionary.Add throw.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameTipDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "game_tip";

	private Dictionary<int, GameTipData> m_gameTipDataDict;

	public GameTipDataStorage(string path)
	{
		Load<GameTipDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, GameTipData> GameTipDataDict
	{
		get { return m_gameTipDataDict; }
	}

	public override void Load(PList plist)
	{
		m_gameTipDataDict = new Dictionary<int, GameTipData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			m_gameTipDataDict.Add(int.Parse(target.Key), GameTipData.LoadFromPlist(target.Value as PList));
		}
	}
}
