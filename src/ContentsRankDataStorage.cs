/*
 * Loads the "rank" plist, groups its rows by contents type, and sorts each group by rank type and
 * then by rank max.
 */
using System.Collections.Generic;

public class ContentsRankDataStorage : LogicDataStorageBase
{
    const string m_kPlistFileName = "rank";

    Dictionary<int, List<ContentsRankData>> m_contentsRankDataDict;

    public ContentsRankDataStorage(string path)
    {
        Load<ContentsRankDataStorage>(path + m_kPlistFileName, true);
    }

    public Dictionary<int, List<ContentsRankData>> ContentsRankDataDict
    {
        get
        {
            return m_contentsRankDataDict;
        }
    }

    public override void Load(PList plist)
    {
        m_contentsRankDataDict = new Dictionary<int, List<ContentsRankData>>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            ContentsRankData data = ContentsRankData.LoadFromPlist((PList)item.Value);

            // The contents type read from the row, not the plist key, picks the group.
            if (!m_contentsRankDataDict.ContainsKey(data.contents_type))
            {
                m_contentsRankDataDict.Add(data.contents_type, new List<ContentsRankData>());
            }

            m_contentsRankDataDict[data.contents_type].Add(data);
        }

        // Sorting runs after all rows are grouped, so each list is sorted once.
        foreach (KeyValuePair<int, List<ContentsRankData>> item in m_contentsRankDataDict)
        {
            // Example: rows (rank type 1, max 10), (0, 50) and (1, 3) sort to (0, 50), (1, 3), (1,
            // 10).
            item.Value.Sort((x1, x2) => 
            {
                if (x1.rank_type == x2.rank_type)
                {
                    return x1.rank_max.CompareTo(x2.rank_max);
                }

                return x1.rank_type.CompareTo(x2.rank_type);
            });
        }
    }
}
