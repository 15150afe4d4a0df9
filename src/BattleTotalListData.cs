/// <summary>
/// Reads one dungeon list entry from a plist dict: name, description and icon as strings, the rest
/// as numbers.
/// </summary>
[System.Serializable]
public class BattleTotalListData
{
    public string dungeon_name;
    public string dungeon_desc;
    public int order;
    public int dungeon_type;
    public string dungeon_icon;
    public int reward_type;
    public int dungeon_open_type;
    public double dungeon_open_value;
    public int dungeon_open_day;
    public int dungeon_open_weekend;
    public int unusable;

    public static BattleTotalListData LoadFromPlist(PList plist)
    {
        BattleTotalListData data = new BattleTotalListData();

        data.dungeon_name = (string)plist["dungeon_name"];
        data.dungeon_desc = (string)plist["dungeon_desc"];
        data.order = (int)plist["order"];
        data.dungeon_type = (int)plist["dungeon_type"];
        data.dungeon_icon = (string)plist["dungeon_icon"];
        data.reward_type = (int)plist["reward_type"];
        data.dungeon_open_type = (int)plist["dungeon_open_type"];
        // Unboxed as int and widened to double, so this entry must carry the integer tag even
        // though the field is double.
        data.dungeon_open_value = (int)plist["dungeon_open_value"];
        // Read as an int; BattleTotalListDataStorage treats 0 as every day and 1 to 5 as Monday to
        // Friday.
        data.dungeon_open_day = (int)plist["dungeon_open_day"];
        data.dungeon_open_weekend = (int)plist["dungeon_open_weekend"];
        data.unusable = (int)plist["unusable"];

        return data;
    }
}
