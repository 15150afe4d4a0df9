using System.Collections.Generic;
using PelbeLor.Library;

/// <summary>
/// A weapon or armor at a level. Its stat is the level-th row of its type in the equipment
/// table, raised by the percent of the passives aimed at it.
/// </summary>
public class Equipment : IPassiveTarget
{
    public EquipmentType type;
    public int symbol;
    public int level;

    private double m_baseStatValue;
    private double m_rate;
    private List<Passive> m_appliedPassives = new List<Passive>();

    public Equipment(EquipmentType type, int symbol, int level)
    {
        this.type = type;
        this.symbol = symbol;
        this.level = level;

        var rows = new List<int>();
        foreach (var data in TMonoSingleton<LogicDataManager>.Instance.EquipmentDataStorage.EquipmentDataDict)
        {
            if (data.Value.type == (int)type)
                rows.Add(data.Key);
        }
        rows.Sort();
        m_baseStatValue = TMonoSingleton<LogicDataManager>.Instance.EquipmentDataStorage.EquipmentDataDict[rows[level - 1]].stat_value;
    }

    public double statValue
    {
        get { return m_baseStatValue * (1 + m_rate * 0.01); }
    }

    public bool ToTarget(Passive passive)
    {
        m_appliedPassives.Add(passive);
        m_rate += passive.option;
        return true;
    }

    public bool EndPassive(Passive passive)
    {
        m_appliedPassives.Remove(passive);
        m_rate -= passive.option;
        return true;
    }

    public bool IsApplied(Passive passive)
    {
        return m_appliedPassives.Contains(passive);
    }
}
