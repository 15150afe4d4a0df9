/*
 * Loads the "battle_story_randombox" plist into a dictionary keyed by the numeric plist key; each
 * Load call replaces the previous dictionary.
 */
using System.Collections.Generic;

[System.Serializable]
public class BattleStoryRandomBoxDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "battle_story_randombox";

    Dictionary<int, BattleStoryRandomBoxData> m_battleStoryRandomBoxDataDict;

    public BattleStoryRandomBoxDataStorage(string path)
    {
        Load<BattleStoryRandomBoxDataStorage>(path + m_kPlistFileName, true);
    }

    public Dictionary<int, BattleStoryRandomBoxData> BattleStoryRandomBoxDataDict
    {
        get
        {
            return m_battleStoryRandomBoxDataDict;
        }
    }

    public override void Load(PList plist)
    {
        m_battleStoryRandomBoxDataDict = new Dictionary<int, BattleStoryRandomBoxData>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            // Non-numeric keys throw FormatException, and a missing field inside the row throws
            // KeyNotFoundException from the plist indexer.
            m_battleStoryRandomBoxDataDict.Add(int.Parse(item.Key), BattleStoryRandomBoxData.LoadFromPlist((PList)item.Value));
        }
    }
}
