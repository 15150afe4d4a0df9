/*
 * Keeps a creature's stats in four dictionaries keyed by CreatureStatType: base, equipment, fixed
 * buff and rate buff. The constructor fills every type below Max with 0 (rate 1), so lookups for
 * those types never miss, and sets base AttackSpeed to 100. GetCurrentStat and MaxHp combine them
 * as (base + equipment) × rate + fixed. Current HP is a separate value written only by
 * InitializeStats or the setter.
 */
using System.Collections.Generic;
using PelbeLor.Library;
using System.Text;

public class CreatureStat
{
    private int m_nextBuffId;

    public Dictionary<CreatureStatType, BigInteger> Stats;
	public Dictionary<CreatureStatType, BigInteger> Equipments;
    public Dictionary<CreatureStatType, BigInteger> FixedStatBuffs;
    public Dictionary<CreatureStatType, double> RateStatBuffs;

    /// <summary>
    /// Computed on every read, so it follows buffs at once; CurrentHp is not adjusted when it
    /// changes.
    /// </summary>
    public BigInteger MaxHp
    {
        get
        {
			return BigInteger.DoubleMultiplication(Stats[CreatureStatType.MaxHealth] + Equipments[CreatureStatType.MaxHealth], RateStatBuffs[CreatureStatType.MaxHealth]) + FixedStatBuffs[CreatureStatType.MaxHealth];
        }
    }

    private BigInteger m_maxHp;
    private BigInteger m_currentHp;
    public BigInteger CurrentHp
    {
        get
        {
            return m_currentHp;
        }
        // No clamping: values above MaxHp or below 0 are stored as given.
        set
        {
            m_currentHp = value;
        }
    }

    public CreatureStat()
    {
        Stats = new Dictionary<CreatureStatType, BigInteger>();
		Equipments = new Dictionary<CreatureStatType, BigInteger>();
        FixedStatBuffs = new Dictionary<CreatureStatType, BigInteger>();
        RateStatBuffs = new Dictionary<CreatureStatType, double>();

        m_nextBuffId = 0;

        int count = (int)CreatureStatType.Max;
        for (int i = 0; i < count; ++i)
        {
            Stats.Add((CreatureStatType)i, 0);
			Equipments.Add((CreatureStatType)i, 0);
            FixedStatBuffs.Add((CreatureStatType)i, 0);
            RateStatBuffs.Add((CreatureStatType)i, 1);
        }
        //스피드 기본 설정
        Stats[CreatureStatType.AttackSpeed] = 100;
    }

    public void InitializeStats(BigInteger attack, BigInteger health, BigInteger attackDelay, bool applyCurrentHp = true)
    {
        Stats[CreatureStatType.Attack] = attack;

        Stats[CreatureStatType.MaxHealth] = health;

        Stats[CreatureStatType.AttackDelay] = attackDelay;

        m_maxHp = health;

        // With applyCurrentHp false, current HP keeps its old value even if it now exceeds the new
        // health.
        if (applyCurrentHp)
        {
            m_currentHp = health;
        }
    }

	public void AddEquipmentStat(CreatureStatType type, BigInteger amount)
	{
		Equipments[type] += amount;
	}
	public void AddEquipmentStat(CreatureStatType type, double amount)
	{
		// The double is rounded to a whole-number string before conversion, so 12.6 adds 13.
		AddEquipmentStat(type, new BigInteger(amount.ToString("0"), 10));
	}

	public void RemoveEquipmentStat(CreatureStatType type, BigInteger amount)
	{
		Equipments[type] -= amount;
	}

	public void RemoveEquipmentStat(CreatureStatType type, double amount)
	{
		RemoveEquipmentStat(type, new BigInteger(amount.ToString("0"), 10));
	}

	public void ClearEquipmentStat(CreatureStatType type)
	{
		Equipments[type] = 0;
	}

	/// <summary>
	/// The argument type picks the term: the BigInteger overloads change the fixed buff, the double
	/// ones the rate buff.
	/// </summary>
	public void AddBuff(CreatureStatType type, BigInteger amount)
    {
        FixedStatBuffs[type] += amount;
    }

    public void RemoveBuff(CreatureStatType type, BigInteger amount)
    {
        FixedStatBuffs[type] -= amount;
    }

    public void AddBuff(CreatureStatType type, double amount)
    {
        // Rate buffs are summed, not multiplied: two 0.2 buffs on the starting 1 give 1.4.
        RateStatBuffs[type] += amount;
    }

    public void RemoveBuff(CreatureStatType type, double amount)
    {
        RateStatBuffs[type] -= amount;
    }

    /// <summary>
    /// Example: base 1000, equipment 200, rate 1.5 and fixed 50 give 1200 × 1.5 + 50 = 1850.
    /// </summary>
    public BigInteger GetCurrentStat(CreatureStatType type)
    {
        // (원래스탯 + 부가스탯) x 비율버프 + 고정버프
		return BigInteger.DoubleMultiplication((Stats[type] + Equipments[type]), RateStatBuffs[type]) + FixedStatBuffs[type];
    }

	/// <summary>
	/// Excludes both buff kinds; GetOriginalStat excludes equipment too.
	/// </summary>
	public BigInteger GetStat(CreatureStatType type)
	{
		return Stats[type] + Equipments[type];
	}

	public BigInteger GetOriginalStat(CreatureStatType type)
    {
        return Stats[type];
    }

	public void SetInitializeStat(CreatureStatType type, BigInteger amount)
    {
        Stats[type] = amount;
    }

    /// <summary>
    /// Debug dump of every stat as base, equipment, fixed buff, rate and total.
    /// </summary>
    public string GetDescription()
    {
        var sb = new StringBuilder();
        sb.AppendLine("스탯타입 > 순수 + 장비 + 버프(고정) + 버프(배율) = 총합");

        for(int i=0;i<(int)CreatureStatType.Max;++i)
        {
            var type = (CreatureStatType)i;
            sb.AppendLine(string.Format("{0} > {1} + {2} + {3} + x{4} = {5}",
                                        type,
                                        Stats[type].ToAlphabetString(),
										Equipments[type].ToAlphabetString(),
                                        FixedStatBuffs[type].ToAlphabetString(),
                                        RateStatBuffs[type],
                                        GetCurrentStat(type).ToAlphabetString()));

        }
        return sb.ToString();
    }
}
