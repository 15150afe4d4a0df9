/*
 * Loads the tutorial table into TutorialData objects keyed by integer id, taken from each
 * top-level PList key. TutorialData.LoadFromPlist gathers up to four icon names from numbered keys
 * and skips empty ones.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TutorialDataStorage : LogicDataStorageBase
{
    private const string m_kPlistFileName = "tutorial";
    private Dictionary<int, TutorialData> m_tutorialDataDict;

    public TutorialDataStorage(string path)
    {
        Load<TutorialDataStorage>(path + m_kPlistFileName);
    }

    public Dictionary<int, TutorialData> TutorialDataDict
    {
        get { return m_tutorialDataDict; }
    }

    public override void Load(PList plist)
    {
        m_tutorialDataDict = new Dictionary<int, TutorialData>();

        foreach (var item in plist)
        {
            int id = int.Parse(item.Key);
            TutorialData data = TutorialData.LoadFromPlist((PList)item.Value);
            // The id is not part of the row, so it is copied from the key.
            data.id = id;
            // Add throws on a repeated id.
            m_tutorialDataDict.Add(id, data);

        }
    }
}

[System.Serializable]
public class TutorialData
{
    public int id;
    public string title;
    public string desc;
    public int group;
    public int pre_tutorial;
    public int type;
    public int type_count;
    public List<string> icons;
    public int move_ui;
    public int reward_type;
    public int reward_id;
    public double reward_count;

    public TutorialData()
    {

    }

    public static TutorialData LoadFromPlist(PList plist)
    {
        TutorialData data = new TutorialData();

        data.title = (string)plist["title"];
        data.desc = (string)plist["desc"];
        data.group = (int)plist["group"];
        data.pre_tutorial = (int)plist["pre_tutorial"];
        data.type = (int)plist["type"];
        data.type_count = (int)plist["type_count"];

        data.icons = new List<string>();
        // Reads icon_1 through icon_4 in order; null or empty names are left out, so the list
        // holds zero to four entries. Example: "a", "", "b", "" gives [a, b].
        for (int i = 1; i <= 4; i++)
        {
            string iconName = (string)plist[string.Format("icon_{0}", i)];
            if (!string.IsNullOrEmpty(iconName))
            {
                data.icons.Add(iconName);
            }
        }
        data.move_ui = (int)plist["move_ui"];
        data.reward_type = (int)plist["reward_type"];
        data.reward_id = (int)plist["reward_id"];
        // reward_count must hold a boxed double.
        data.reward_count = (double)plist["reward_count"];

        return data;
    }
}
