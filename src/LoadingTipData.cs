/// <summary>
/// Reads one loading tip row, whose only field is desc.
/// </summary>
[System.Serializable]
public class LoadingTipData
{
	public string desc;

	static public LoadingTipData LoadFromPlist(PList plist)
	{
		var data = new LoadingTipData();

		data.desc = (string)plist["desc"];

		return data;
	}
}
