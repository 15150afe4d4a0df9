/// <summary>
/// Reads one achievement row, which holds only its google string field.
/// </summary>
[System.Serializable]
public class GameserviceAchivementData
{
	public string google;

	static public GameserviceAchivementData LoadFromPlist(PList plist)
	{
		var data = new GameserviceAchivementData();

		data.google = (string)plist["google"];

		return data;
	}
}
