/// <summary>
/// Holds one monster-strength row tied to a count threshold; LoadFromPlist unboxes count and
/// boss_effect as int and the two stats as double, so each plist tag must match.
/// </summary>
[System.Serializable]
public class BattleMonsterAttackData
{
    public int count;
    public double monster_attack;
    public double monster_hp;
    public int boss_effect;

    public static BattleMonsterAttackData LoadFromPlist(PList plist)
    {
        BattleMonsterAttackData data = new BattleMonsterAttackData();

        data.count = (int)plist["count"];
        data.monster_attack = (double)plist["monster_attack"];
        data.monster_hp = (double)plist["monster_hp"];
        data.boss_effect = (int)plist["boss_effect"];

        return data;
    }
}
