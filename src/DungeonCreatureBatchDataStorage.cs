/*
 * Loads "DungeonCreatureBatchData" into a nested lookup from dungeon type to player type to a
 * numbered 2D position, creating each inner dictionary the first time its key appears.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DungeonCreatureBatchDataStorage : LogicDataStorageBase
{
    const string m_kPlistFileName = "DungeonCreatureBatchData";

    Dictionary<DungeonType, Dictionary<PlayerType, Dictionary<int, Vector3>>> m_batchDataDict;

    public DungeonCreatureBatchDataStorage(string path)
    {
        Load<DungeonCreatureBatchDataStorage>(path + m_kPlistFileName, false);
    }

    public Dictionary<DungeonType, Dictionary<PlayerType, Dictionary<int, Vector3>>> BatchDataDict
    {
        get
        {
            return m_batchDataDict;
        }
    }

    public override void Load(PList plist)
    {
        m_batchDataDict = new Dictionary<DungeonType, Dictionary<PlayerType, Dictionary<int, Vector3>>>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            PList creatureData = (PList)item.Value;

            // The dungeon, player and number entries are unboxed as int before the enum casts, so
            // they must carry the integer tag.
            DungeonType dungeonType = (DungeonType)(int)creatureData["dungeon"];
            if (!m_batchDataDict.ContainsKey(dungeonType))
            {
                m_batchDataDict.Add(dungeonType, new Dictionary<PlayerType, Dictionary<int, Vector3>>());
            }

            PlayerType playerType = (PlayerType)(int)creatureData["player"];
            if (!m_batchDataDict[dungeonType].ContainsKey(playerType))
            {
                m_batchDataDict[dungeonType].Add(playerType, new Dictionary<int, Vector3>());
            }

            // posx and posy are unboxed as float, so they must be real entries; z is fixed at 0,
            // and a repeated number within one dungeon and player makes Add throw
            // ArgumentException.
            m_batchDataDict[dungeonType][playerType].Add((int)creatureData["number"], new Vector3((float)creatureData["posx"], (float)creatureData["posy"], 0.0f));
        }
    }
}
