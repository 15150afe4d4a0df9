/*
 * Reads one level row: its level-up cost and four attack and four hp values, stored under keys 1
 * to 4.
 */
using System.Collections.Generic;

[System.Serializable]
public class CharacterLevelData
{
    public int levelup_cost_type;
    public double levelup_cost;

    public Dictionary<int, double> attack_symbol;
    public Dictionary<int, double> hp_symbol;

    public static CharacterLevelData LoadFromPlist(PList plist)
    {
        CharacterLevelData data = new CharacterLevelData();

        data.levelup_cost_type = (int)plist["levelup_cost_type"];
        data.levelup_cost = (double)plist["levelup_cost"];

        data.attack_symbol = new Dictionary<int, double>();
        data.hp_symbol = new Dictionary<int, double>();

        for (int i = 1; i <= 4; ++i)
        {
            // Keys are built as attack_symbol1 to attack_symbol4 and hp_symbol1 to hp_symbol4;
            // each must exist and be a double.
            data.attack_symbol.Add(i, (double)plist[string.Format("attack_symbol{0}", i)]);
            data.hp_symbol.Add(i, (double)plist[string.Format("hp_symbol{0}", i)]);
        }

        return data;
    }
}
