using System.Collections.Generic;

/// <summary>
/// One row of game-wide values, keyed by name.
/// </summary>
[System.Serializable]
public class GlobalValueDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "global_value";

	private GlobalValueData m_globalValueData;

	public GlobalValueDataStorage(string path)
	{
		Load<GlobalValueDataStorage>(path + m_kPlistFileName, true);
	}

	public GlobalValueData GlobalValueData
	{
		get { return m_globalValueData; }
	}

	public override void Load(PList plist)
	{
		m_globalValueData = GlobalValueData.LoadFromPlist(plist);
	}

	/// <summary>
	/// Character equipment stats count only in the dungeons the table lists.
	/// </summary>
	public bool CheckEnableCharacterEquipmentStatDungeon(DungeonType dungeonType)
	{
		return m_globalValueData.equipment_stat_dungeon.Contains((int)dungeonType);
	}
}
