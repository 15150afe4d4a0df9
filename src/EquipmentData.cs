/// <summary>
/// Reads one equipment row: its type as an EquipmentType's int and its stat value.
/// </summary>
[System.Serializable]
public class EquipmentData
{
	public int type;
	public double stat_value;

	static public EquipmentData LoadFromPlist(PList plist)
	{
		var data = new EquipmentData();

		data.type = (int)plist["type"];
		data.stat_value = (double)plist["stat_value"];

		return data;
	}
}
