/*
 * Reads one character definition from a plist dict into names, BigInteger combat stats, passive
 * group, cost fields and per-animation motion timings.
 */
using System.Collections.Generic;

[System.Serializable]
public class CharacterData
{
    public string name;
    public string desc;
    public int symbol;
    public PelbeLor.Library.BigInteger attack;
    public PelbeLor.Library.BigInteger hp;
    public PelbeLor.Library.BigInteger critical_rate;
    public PelbeLor.Library.BigInteger critical_damage;
    public PelbeLor.Library.BigInteger attack_range;
    public PelbeLor.Library.BigInteger attack_delay;
    public PelbeLor.Library.BigInteger move_speed;
    public int passive_group;
    public int default_character;
    public int cost_type;
    public double cost;
    public Dictionary<int, List<float>> char_motion;

    public static CharacterData LoadFromPlist(PList plist)
    {
        CharacterData data = new CharacterData();

        data.name = (string)plist["name"];
        data.desc = (string)plist["desc"];
        data.symbol = (int)plist["symbol"];

        // Attack and hp arrive as doubles and are formatted with "0" to a whole-number string
        // before parsing in base 10, so 1234.6 becomes 1235 and no fraction survives.
        data.attack = new PelbeLor.Library.BigInteger(((double)plist["attack"]).ToString("0"), 10);
        data.hp = new PelbeLor.Library.BigInteger(((double)plist["hp"]).ToString("0"), 10);
        // These stats are unboxed as int, so their plist entries must use the integer tag.
        data.critical_rate = new PelbeLor.Library.BigInteger((int)plist["critical_rate"]);
        data.attack_range = new PelbeLor.Library.BigInteger((int)plist["attack_range"]);
        data.critical_damage = new PelbeLor.Library.BigInteger((int)plist["critical_damage"]);
        data.attack_delay = new PelbeLor.Library.BigInteger((int)plist["attack_delay"]);
        data.move_speed = new PelbeLor.Library.BigInteger((int)plist["move_speed"]);

        data.passive_group = (int)plist["passive_group"];
        // Read from the plist key "default", not from a key matching the field name.
        data.default_character = (int)plist["default"];
        data.cost_type = (int)plist["cost_type"];
        data.cost = (double)plist["cost"];

        // char_motion maps an animation type to a list of floats. The inner values must be real elements,
        // because unboxing a double here throws. The inner keys are discarded, and the list
        // follows enumeration order.
        PList motionList = (PList)plist["char_motion"];
        data.char_motion = new Dictionary<int, List<float>>();

        foreach (KeyValuePair<string, object> motion in motionList)
        {
            // Keys such as "1" and "01" both parse to 1, and the second Add would throw
            // ArgumentException.
            int animationType = int.Parse(motion.Key);

            data.char_motion.Add(animationType, new List<float>());

            PList PlistDelayData = (PList)motion.Value;
            foreach (KeyValuePair<string, object> values in PlistDelayData)
            {
                // Example: a motion entry holding reals 0.2 and 0.5 yields the list [0.2, 0.5]
                // under its animation type.
                data.char_motion[animationType].Add((float)values.Value);
            }
        }

        return data;
    }
}
