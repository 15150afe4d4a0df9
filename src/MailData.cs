/// <summary>
/// Reads one mail row: name, desc, a time_limit number and a popup string, each from its same-named
/// plist key.
/// </summary>
[System.Serializable]
public class MailData
{
	public string name;
	public string desc;
	public double time_limit;
	public string popup;

	static public MailData LoadFromPlist(PList plist)
	{
		var data = new MailData();

		data.name = (string)plist["name"];
		data.desc = (string)plist["desc"];
		data.time_limit = (double)plist["time_limit"];
		data.popup = (string)plist["popup"];

		return data;
	}
}
