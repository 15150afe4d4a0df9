/*
 * Reads one monster row: float motion timings, a piercing int, and three ints wrapped as
 * BigInteger that NormalMonsterCreature uses for attack delay, range and move speed.
 */
using System.Collections.Generic;

[System.Serializable]
public class MonsterData
{
	public List<float> monster_motion;
	public int piercing;
	public PelbeLor.Library.BigInteger attack_range;
	public PelbeLor.Library.BigInteger attack_delay;
	public PelbeLor.Library.BigInteger move_speed;

	static public MonsterData LoadFromPlist(PList plist)
	{
		var data = new MonsterData();

		data.monster_motion = new List<float>();
		foreach (var timing in plist["monster_motion"] as List<object>)
		{
			// Each timing is an object unboxed to float, so the plist must store it as a float.
			data.monster_motion.Add((float)timing);
		}
		data.piercing = (int)plist["piercing"];
		data.attack_range = new PelbeLor.Library.BigInteger((int)plist["attack_range"]);
		data.attack_delay = new PelbeLor.Library.BigInteger((int)plist["attack_delay"]);
		data.move_speed = new PelbeLor.Library.BigInteger((int)plist["move_speed"]);

		return data;
	}
}
