/*
 * Loads the "collection" plist into a dictionary of CollectionData keyed by the numeric plist key,
 * rebuilt on each Load.
 */
using System.Collections.Generic;

[System.Serializable]
public class CollectionDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "collection";

    Dictionary<int, CollectionData> m_collectionDataDict;

    public CollectionDataStorage(string path)
    {
        Load<CollectionDataStorage>(path + m_kPlistFileName, true);
    }

    public Dictionary<int, CollectionData> CollectionDataDict
    {
        get
        {
            return m_collectionDataDict;
        }
    }

    public override void Load(PList plist)
    {
        m_collectionDataDict = new Dictionary<int, CollectionData>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            // A non-numeric key throws FormatException; all four pet_id entries must exist in
            // every row, even when zero.
            m_collectionDataDict.Add(int.Parse(item.Key), CollectionData.LoadFromPlist((PList)item.Value));
        }
    }
}
