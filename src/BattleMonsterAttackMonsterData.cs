/// <summary>
/// Reads a single monster id from a plist dict; the entry must be stored as an integer.
/// </summary>
[System.Serializable]
public class BattleMonsterAttackMonsterData
{
    public int monster_id;

    public static BattleMonsterAttackMonsterData LoadFromPlist(PList plist)
    {
        BattleMonsterAttackMonsterData data = new BattleMonsterAttackMonsterData();

        data.monster_id = (int)plist["monster_id"];

        return data;
    }
}
