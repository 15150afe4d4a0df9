/*
 * Holds the single row of game-wide values: a fixed set of named numbers and the list of dungeon
 * types in which character equipment stats count. LoadFromPlist copies every field from the
 * same-named key of the global value plist, and GlobalValueDataStorage keeps the result as its
 * only data.
 */
using System.Collections.Generic;

[System.Serializable]
public class GlobalValueData
{
	public double battle_event_energy_max;
	public double battle_event_recharge_time;
	public double battle_gold_energy_max;
	public double battle_gold_recharge_time;
	public double battle_gradeup_energy_max;
	public double battle_gradeup_recharge_time;
	public double battle_soulstone_energy_max;
	public double battle_soulstone_recharge_time;
	public double offline_apply_time_value;
	public double offline_limitstage_value;
	public double offline_limitstage_value_1_endtime;
	public double offline_limitstage_value_1_starttime;
	public double offline_stagegold_value;
	public double offline_stagetime_value;
	public double pet_grade_status_rate;
	public double pet_inventory_add_count;
	public double pet_inventory_default;
	public double popup_atkup_button_1;
	public double popup_gamespeed_button_1;
	public double popup_gamespeed_button_2;
	public double popup_gamespeed_button_3;
	public double popup_hpup_button_1;
	public double pvp_energy_max;
	public double pvp_energy_recharge_ads_cost;
	public double pvp_energy_recharge_cost;
	public double pvp_energy_recharge_time;
	public double reset_day_rank_stage;
	public double store_ads_gold_value;
	public double treasure_buylist_autoreset_price;
	public double treasure_buylist_autoreset_time;
	public double treasure_inventory_add_count;
	public double treasure_inventory_default;
	/// <summary>
	/// Dungeon types stored as ints. CheckEnableCharacterEquipmentStatDungeon casts a DungeonType
	/// to int and looks for it here, so a dungeon missing from this list gets no character
	/// equipment stats.
	/// </summary>
	public List<int> equipment_stat_dungeon;

	static public GlobalValueData LoadFromPlist(PList plist)
	{
		var data = new GlobalValueData();

		// Every numeric field is cast to double, so the plist must hold each of these keys as a
		// real number.
		data.battle_event_energy_max = (double)plist["battle_event_energy_max"];
		data.battle_event_recharge_time = (double)plist["battle_event_recharge_time"];
		data.battle_gold_energy_max = (double)plist["battle_gold_energy_max"];
		data.battle_gold_recharge_time = (double)plist["battle_gold_recharge_time"];
		data.battle_gradeup_energy_max = (double)plist["battle_gradeup_energy_max"];
		data.battle_gradeup_recharge_time = (double)plist["battle_gradeup_recharge_time"];
		data.battle_soulstone_energy_max = (double)plist["battle_soulstone_energy_max"];
		data.battle_soulstone_recharge_time = (double)plist["battle_soulstone_recharge_time"];
		data.offline_apply_time_value = (double)plist["offline_apply_time_value"];
		data.offline_limitstage_value = (double)plist["offline_limitstage_value"];
		data.offline_limitstage_value_1_endtime = (double)plist["offline_limitstage_value_1_endtime"];
		data.offline_limitstage_value_1_starttime = (double)plist["offline_limitstage_value_1_starttime"];
		data.offline_stagegold_value = (double)plist["offline_stagegold_value"];
		data.offline_stagetime_value = (double)plist["offline_stagetime_value"];
		data.pet_grade_status_rate = (double)plist["pet_grade_status_rate"];
		data.pet_inventory_add_count = (double)plist["pet_inventory_add_count"];
		data.pet_inventory_default = (double)plist["pet_inventory_default"];
		data.popup_atkup_button_1 = (double)plist["popup_atkup_button_1"];
		data.popup_gamespeed_button_1 = (double)plist["popup_gamespeed_button_1"];
		data.popup_gamespeed_button_2 = (double)plist["popup_gamespeed_button_2"];
		data.popup_gamespeed_button_3 = (double)plist["popup_gamespeed_button_3"];
		data.popup_hpup_button_1 = (double)plist["popup_hpup_button_1"];
		data.pvp_energy_max = (double)plist["pvp_energy_max"];
		data.pvp_energy_recharge_ads_cost = (double)plist["pvp_energy_recharge_ads_cost"];
		data.pvp_energy_recharge_cost = (double)plist["pvp_energy_recharge_cost"];
		data.pvp_energy_recharge_time = (double)plist["pvp_energy_recharge_time"];
		data.reset_day_rank_stage = (double)plist["reset_day_rank_stage"];
		data.store_ads_gold_value = (double)plist["store_ads_gold_value"];
		data.treasure_buylist_autoreset_price = (double)plist["treasure_buylist_autoreset_price"];
		data.treasure_buylist_autoreset_time = (double)plist["treasure_buylist_autoreset_time"];
		data.treasure_inventory_add_count = (double)plist["treasure_inventory_add_count"];
		data.treasure_inventory_default = (double)plist["treasure_inventory_default"];

		// The list is rebuilt element by element because the plist yields a List<object>. If the
		// key's value is not a List<object>, the as cast gives null and the foreach throws
		// NullReferenceException.
		data.equipment_stat_dungeon = new List<int>();
		foreach (var dungeonType in plist["equipment_stat_dungeon"] as List<object>)
		{
			// Each element is an object unboxed to int, so the table must store these dungeon
			// types as integers; a boxed value of another type throws InvalidCastException.
			data.equipment_stat_dungeon.Add((int)dungeonType);
		}

		// Each call returns a new row, so a reload replaces an earlier row rather than changing
		// it.
		return data;
	}
}
