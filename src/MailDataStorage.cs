/*
 * Loads the mail table into a dictionary keyed by row id. The field is set before the loop, so a
 * non-numeric key that makes int.Parse throw leaves the table partly filled.
 */
using System.Collections.Generic;

[System.Serializable]
public class MailDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "mail";

	private Dictionary<int, MailData> m_mailDataDict;

	public MailDataStorage(string path)
	{
		Load<MailDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, MailData> MailDataDict
	{
		get { return m_mailDataDict; }
	}

	public override void Load(PList plist)
	{
		m_mailDataDict = new Dictionary<int, MailData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			m_mailDataDict.Add(int.Parse(target.Key), MailData.LoadFromPlist(target.Value as PList));
		}
	}
}
