/*
 * Loads the equipment table into a dictionary keyed by row id. Equipment takes the rows of its
 * type in ascending id order, so with weapon ids 3, 1 and 7, level 2 reads row 3.
 */
using System.Collections.Generic;

[System.Serializable]
public class EquipmentDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "equipment";

	private Dictionary<int, EquipmentData> m_equipmentDataDict;

	public EquipmentDataStorage(string path)
	{
		Load<EquipmentDataStorage>(path + m_kPlistFileName, true);
	}

	public Dictionary<int, EquipmentData> EquipmentDataDict
	{
		get { return m_equipmentDataDict; }
	}

	public override void Load(PList plist)
	{
		m_equipmentDataDict = new Dictionary<int, EquipmentData>();

		foreach (KeyValuePair<string, object> target in plist)
		{
			m_equipmentDataDict.Add(int.Parse(target.Key), EquipmentData.LoadFromPlist(target.Value as PList));
		}
	}
}
