/*
 * Holds attendance rows keyed by integer id, built from the plist named "attendance" under the
 * given path. Load(PList) replaces the dictionary on each call, and each entry's value is turned
 * into AttendanceData.
 */
using System.Collections.Generic;

[System.Serializable]
public class AttendanceDataStorage : LogicDataStorageBase
{
	const string m_kPlistFileName = "attendance";

    Dictionary<int, AttendanceData> m_attendanceDataDict;

    public AttendanceDataStorage(string path)
    {
        Load<AttendanceDataStorage>(path + m_kPlistFileName, true);
    }

    public Dictionary<int, AttendanceData> AttendanceDataDict
    {
        get
        {
            return m_attendanceDataDict;
        }
    }

    public override void Load(PList plist)
    {
        m_attendanceDataDict = new Dictionary<int, AttendanceData>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            AttendanceData data = AttendanceData.LoadFromPlist((PList)item.Value);
            // Keys must be numeric strings, or int.Parse throws FormatException.
            m_attendanceDataDict.Add(int.Parse(item.Key), data);
        }
    }
}
