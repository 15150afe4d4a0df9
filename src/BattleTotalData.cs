/// <summary>
/// Reads one dungeon-battle row from a plist dict, copying the dungeon type, kill and clear costs,
/// stage passive, monster stats and the clear random ratio and id.
/// </summary>
[System.Serializable]
public class BattleTotalData
{
    public int dungeon_type;
    public int monsterkill_cost_type;
    public double monsterkill_cost;
    public int clear_cost_type;
    public double clear_cost;
    public int stage_passive;
    public double monster_attack;
    public double monster_hp;
    public int clear_random_ratio;
    public int clear_random_id;

    public static BattleTotalData LoadFromPlist(PList plist)
    {
        BattleTotalData data = new BattleTotalData();

        // Type, passive, ratio and id fields are unboxed as int, costs and stats as double; a
        // value stored under the other numeric tag throws InvalidCastException.
        data.dungeon_type = (int)plist["dungeon_type"];
        data.monsterkill_cost_type = (int)plist["monsterkill_cost_type"];
        data.monsterkill_cost = (double)plist["monsterkill_cost"];
        data.clear_cost_type = (int)plist["clear_cost_type"];
        data.clear_cost = (double)plist["clear_cost"];
        data.stage_passive = (int)plist["stage_passive"];
        data.monster_attack = (double)plist["monster_attack"];
        data.monster_hp = (double)plist["monster_hp"];
        data.clear_random_ratio = (int)plist["clear_random_ratio"];
        data.clear_random_id = (int)plist["clear_random_id"];

        return data;
    }
}
