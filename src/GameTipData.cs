/// <summary>
/// Reads one game tip row, whose only field is the desc string.
/// </summary>
[System.Serializable]
public class GameTipData
{
	public string desc;

	static public GameTipData LoadFromPlist(PList plist)
	{
		var data = new GameTipData();

		data.desc = (string)plist["desc"];

		return data;
	}
}
