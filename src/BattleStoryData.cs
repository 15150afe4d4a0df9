/// <summary>
/// Reads one story-battle row from a plist dict: max_stage and the cost type are unboxed as int,
/// the cost and the two monster stats as double, so tags must match exactly.
/// </summary>
[System.Serializable]
public class BattleStoryData
{
    public int max_stage;
    public int monsterkill_cost_type;
    public double monsterkill_cost;
    public double monster_attack;
    public double monster_hp;

    public static BattleStoryData LoadFromPlist(PList plist)
    {
        BattleStoryData data = new BattleStoryData();

        data.max_stage = (int)plist["max_stage"];
        data.monsterkill_cost_type = (int)plist["monsterkill_cost_type"];
        data.monsterkill_cost = (double)plist["monsterkill_cost"];
        data.monster_attack = (double)plist["monster_attack"];
        data.monster_hp = (double)plist["monster_hp"];

        return data;
    }
}
