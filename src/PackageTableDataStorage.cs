/*
 * Loads the package_table plist and groups its rows by package_id, ignoring the top-level keys.
 * Within each package, rows keep the order in which the plist enumerates them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackageTableDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "package_table"; 

	private Dictionary<int, PackageTableData> m_packageTableDataDict;

	public PackageTableDataStorage(string path)
	{
		Load<PackageTableDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, PackageTableData> PackageTableDataDict
	{
		get { return m_packageTableDataDict; }
	}
	public override void Load(PList plist)
	{
		m_packageTableDataDict = new Dictionary<int, PackageTableData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			PackageTableTargetData data = PackageTableTargetData.LoadFromPlist(target.Value as PList);

			// A package's PackageTableData is created from its first row, and later rows with the
			// same package_id append to it.
			if (!m_packageTableDataDict.ContainsKey(data.package_id))
				m_packageTableDataDict.Add(data.package_id, new PackageTableData());
			m_packageTableDataDict[data.package_id].packageTableTargetList.Add(data);
		}
	}
}

[System.Serializable]
public class PackageTableData
{
	public List<PackageTableTargetData> packageTableTargetList;

	/// <summary>
	/// Creates the list up front so that Load can append rows without checking for null.
	/// </summary>
	public PackageTableData()
	{
		packageTableTargetList = new List<PackageTableTargetData>();
	}
}

public class PackageTableTargetData
{
	public int package_id;
	public int type;
	public int id;
	public double count;

	public static PackageTableTargetData LoadFromPlist(PList plist)
	{
		return new PackageTableTargetData()
		{
			package_id = (int)plist["package_id"],
			type = (int)plist["type"],
			id = (int)plist["id"],
			count = (double)plist["count"],
		};
	}
}
