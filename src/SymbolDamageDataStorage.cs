/*
 * Loads the symbol_damage table into a two-level lookup: symbol_confidence, then symbol_other,
 * giving symbol_damage. The top-level PList keys are not used; each row carries its own pair of
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SymbolDamageDataStorage : LogicDataStorageBase
{
    private const string m_kPlistFileName = "symbol_damage";

    /// <summary>
    /// Outer key symbol_confidence, inner key symbol_other, value symbol_damage.
    /// </summary>
    private Dictionary<int, Dictionary<int, int>> m_symbolDamageDataDict;

    public SymbolDamageDataStorage(string path)
    {
        Load<SymbolDamageData>(path + m_kPlistFileName);
    }

    public Dictionary<int, Dictionary<int, int>> SymbolDamageDataDict
    {
        get { return m_symbolDamageDataDict; }
    }

    public override void Load(PList plist)
    {
        m_symbolDamageDataDict = new Dictionary<int, Dictionary<int, int>>();

        foreach (var node in plist)
        {
            var data = SymbolDamageData.LoadFromPlist((PList)node.Value);

            if (!m_symbolDamageDataDict.ContainsKey(data.symbol_confidence))
            {
                m_symbolDamageDataDict.Add(data.symbol_confidence, new Dictionary<int, int>());
            }

            // If a pair repeats, the later row wins. Example: rows (1,2,50) then (1,2,70) leave
            // [1][2] = 70.
            if (!m_symbolDamageDataDict[data.symbol_confidence].ContainsKey(data.symbol_other))
            {
                m_symbolDamageDataDict[data.symbol_confidence].Add(data.symbol_other, data.symbol_damage);
            }
            else
            {
                m_symbolDamageDataDict[data.symbol_confidence][data.symbol_other] = data.symbol_damage;
            }
        }
    }
}

[System.Serializable]
public class SymbolDamageData
{
    public int symbol_confidence;
    public int symbol_other;
    public int symbol_damage;

    public SymbolDamageData()
    {

    }

    /// <summary>
    /// All three keys are required and must hold boxed ints.
    /// </summary>
    public static SymbolDamageData LoadFromPlist(PList plist)
    {
        SymbolDamageData symbolDamageData = new SymbolDamageData();

        symbolDamageData.symbol_confidence = (int)plist["symbol_confidence"];
        symbolDamageData.symbol_other = (int)plist["symbol_other"];
        symbolDamageData.symbol_damage = (int)plist["symbol_damage"];
        return symbolDamageData;
    }
}
