/*
 * Loads the "battle_total_list" plist into a list ordered by each entry's order value, and decides
 * whether an entry is open on a given weekday.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
public class BattleTotalListDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "battle_total_list";

    List<BattleTotalListData> m_battleTotalListDataList;

    public BattleTotalListDataStorage(string path)
    {
        Load<BattleTotalListDataStorage>(path + m_kPlistFileName, true);
    }

    public List<BattleTotalListData> BattleTotalListDataList
    {
        get
        {
            return m_battleTotalListDataList;
        }
    }

    public override void Load(PList plist)
    {
        m_battleTotalListDataList = new List<BattleTotalListData>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            m_battleTotalListDataList.Add(BattleTotalListData.LoadFromPlist((PList)item.Value));
        }

        // Ascending by order; entries sharing an order value have no guaranteed relative order,
        // since List.Sort is unstable.
        m_battleTotalListDataList.Sort((x1, x2) => x1.order.CompareTo(x2.order));
    }

    /// <summary>
    /// Open day 0 means open on every day, 1 to 5 name Monday to Friday, and the weekend flag opens
    /// Saturday and Sunday.
    /// </summary>
    public bool IsDungeonDayOfWeekEnabled(BattleTotalListData data, DayOfWeek dayOfWeek)
    {
        if(data.dungeon_open_day == 0)
        {
            return true;
        }

        // A weekend day with the flag unset falls through the switch with no matching case and
        // returns false.
        if (dayOfWeek == DayOfWeek.Saturday ||
            dayOfWeek == DayOfWeek.Sunday)
        {
            if (data.dungeon_open_weekend == 1)
            {
                return true;
            }
        }
        
        bool result = false;
        switch (dayOfWeek)
        {
            // Example: open day 3 gives true on Wednesday and false on Monday.
            case DayOfWeek.Monday:
                result = data.dungeon_open_day == 1;
                break;

            case DayOfWeek.Tuesday:
                result = data.dungeon_open_day == 2;
                break;

            case DayOfWeek.Wednesday:
                result = data.dungeon_open_day == 3;
                break;

            case DayOfWeek.Thursday:
                result = data.dungeon_open_day == 4;
                break;

            case DayOfWeek.Friday:
                result = data.dungeon_open_day == 5;
                break;
        }
        
        return result;
    }
} 
