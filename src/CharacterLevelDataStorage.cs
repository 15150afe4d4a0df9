/*
 * Loads the "character_level" plist into a dictionary keyed by level and records the highest level
 * seen.
 */
using System.Collections.Generic;

[System.Serializable]
public class CharacterLevelDataStorage : LogicDataStorageBase
{
    const string m_kPlistFileName = "character_level";

    private Dictionary<int, CharacterLevelData> m_characterLevelDataDict;
    private int m_characterMaxLevel;

    public CharacterLevelDataStorage(string path)
    {
        Load<CharacterLevelData>(path + m_kPlistFileName, true);
    }

    public Dictionary<int, CharacterLevelData> CharacterLevelDataDict
    {
        get
        {
            return m_characterLevelDataDict;
        }
    }

    public int CharacterMaxLevel
    {
        get
        {
            return m_characterMaxLevel;
        }
    }

    public override void Load(PList plist)
    {
        m_characterLevelDataDict = new Dictionary<int, CharacterLevelData>();
        // Reset on every Load, so an empty plist leaves the maximum at 0.
        m_characterMaxLevel = 0;

        foreach (KeyValuePair<string, object> item in plist)
        {
            CharacterLevelData data = CharacterLevelData.LoadFromPlist((PList)item.Value);

            // Only the last four digits form the level: key 10025 gives level 25, and two keys
            // with the same remainder make Add throw ArgumentException.
            int level = int.Parse(item.Key) % 10000;
            m_characterLevelDataDict.Add(level, data);

            if (m_characterMaxLevel < level)
            {
                m_characterMaxLevel = level;
            }
        }
    }
}
