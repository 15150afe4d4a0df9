/// <summary>
/// Reads one row of story random-box settings from a plist dict, with every field unboxed as int,
/// so each of the ten entries must exist and be stored with the integer tag.
/// </summary>
[System.Serializable]
public class BattleStoryRandomBoxData
{
    /// <summary>
    /// A start and end pair with a ratio and an id, read from the clear_random entries.
    /// </summary>
    public int battle_story_clear_random_start;
    public int battle_story_clear_random_end;
    public int battle_story_clear_random_ratio;
    public int battle_story_clear_random_id;

    /// <summary>
    /// Separate ratio and id pairs for the plain and noads variants.
    /// </summary>
    public int battle_story_randombox_ratio;
    public int battle_story_randombox_id;
    public int battle_story_randombox_noads_ratio;
    public int battle_story_randombox_noads_id;
    
    /// <summary>
    /// Time and cooldown values, stored without any unit conversion.
    /// </summary>
    public int battle_story_randombox_time;
    public int battle_story_randombox_cooltime;

    public static BattleStoryRandomBoxData LoadFromPlist(PList plist)
    {
        BattleStoryRandomBoxData data = new BattleStoryRandomBoxData();

        data.battle_story_clear_random_start = (int)plist["battle_story_clear_random_start"];
        data.battle_story_clear_random_end = (int)plist["battle_story_clear_random_end"];
        data.battle_story_clear_random_ratio = (int)plist["battle_story_clear_random_ratio"];
        data.battle_story_clear_random_id = (int)plist["battle_story_clear_random_id"];

        data.battle_story_randombox_ratio = (int)plist["battle_story_randombox_ratio"];
        data.battle_story_randombox_id = (int)plist["battle_story_randombox_id"];
        data.battle_story_randombox_noads_ratio = (int)plist["battle_story_randombox_noads_ratio"];
        data.battle_story_randombox_noads_id = (int)plist["battle_story_randombox_noads_id"];

        data.battle_story_randombox_time = (int)plist["battle_story_randombox_time"];
        data.battle_story_randombox_cooltime = (int)plist["battle_story_randombox_cooltime"];

        return data;
    }
}
