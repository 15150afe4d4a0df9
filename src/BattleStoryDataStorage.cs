/*
 * Loads the "battle_story" plist into a dictionary of BattleStoryData keyed by the numeric plist
 * key, rebuilding it on each Load.
 */
using System.Collections.Generic;

[System.Serializable]
public class BattleStoryDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "battle_story";

    Dictionary<int, BattleStoryData> m_battleStoryDataDict;

    public BattleStoryDataStorage(string path)
    {
        Load<BattleStoryDataStorage>(path + m_kPlistFileName, true);
    }

    public Dictionary<int, BattleStoryData> BattleStoryDataDict
    {
        get
        {
            return m_battleStoryDataDict;
        }
    }

    public override void Load(PList plist)
    {
        m_battleStoryDataDict = new Dictionary<int, BattleStoryData>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            // A key that is not an integer string makes int.Parse throw FormatException.
            m_battleStoryDataDict.Add(int.Parse(item.Key), BattleStoryData.LoadFromPlist((PList)item.Value));
        }
    }
}
