/*
 * Loads the "character" plist into a dictionary of CharacterData keyed by character id, parsed
 * from each plist key.
 */
using System.Collections.Generic;

[System.Serializable]
public class CharacterDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "character";

    Dictionary<int, CharacterData> m_characterDataDict;

    public CharacterDataStorage(string path)
    {
        Load<CharacterDataStorage>(path + m_kPlistFileName, true);
    }

    public Dictionary<int, CharacterData> CharacterDataDict
    {
        get
        {
            return m_characterDataDict;
        }
    }

    public override void Load(PList plist)
    {
        m_characterDataDict = new Dictionary<int, CharacterData>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            // Parsed before the row is read, so a non-numeric key throws FormatException without
            // reading the row.
            int characterId = int.Parse(item.Key);
            CharacterData data = CharacterData.LoadFromPlist((PList)item.Value);

            m_characterDataDict.Add(characterId, data);
        }
    }
}
