/*
 * Holds the user's side of play: the character, the equipment slots, and the passive rates that
 * lower pet level-up costs and pet revive times. A passive arrives through ToTarget and leaves
 * through EndPassive, and each adds or subtracts its option on one rate picked by its target type.
 * The cost and cooldown methods read those rates. ChangeEquipment only fills a slot, and the stat
 * change is applied to the character separately.
 */
using System.Collections.Generic;
using PelbeLor.Library;

/// <summary>
/// The user's side of a dungeon: the party, the user's passives and equipment, and the
/// adjustments that user-targeted passives make to costs and times. Rate values are in percent.
/// </summary>
public class UserPlayer : Player
{
    public UserPassive userPassive = new UserPassive();
    public UserEquipment userEquipment = new UserEquipment();

    public double adjustOfflineRewardSpeedValue;
    public double adjustOfflineRewardSpeedRateValue;
    public double adjustPurchaseTreasureConsumptionValue;
    public double adjustPurchaseTreasureConsumptionRateValue;

    // Indexed by symbol; 0 holds the all-symbol part.
    private double[] m_levelUpPetCostRate = new double[SymbolType.kWand + 1];
    private double[] m_petReviveTimeRate = new double[SymbolType.kWand + 1];

    /// <summary>
    /// Backs IsApplied. A passive applied twice is listed twice.
    /// </summary>
    private List<Passive> m_appliedPassives = new List<Passive>();

    public UserPlayer(PlayerInfo info) : base(info) { }

    public Character GetCharacter()
    {
        var creatures = m_creatureGroup.GetCreatures();
        // The character is the first creature of the group. An empty group, or a first creature
        // that is not a Character, gives null.
        return creatures.Count > 0 ? creatures[0] as Character : null;
    }

    public double CalculateLevelUpPetCost(SymbolType symbol, double cost)
    {
        // The all-symbol slot and the symbol's own slot both come off the cost as percent. With
        // cost 1000 and rates 10 and 5, this gives 1000 - 150 = 850. Rates that add up to more
        // than 100 give a negative cost, since nothing clamps it.
        return cost - cost * (m_levelUpPetCostRate[0] + m_levelUpPetCostRate[symbol]) * 0.01;
    }

    public int CalculatePetReviveCooltime(SymbolType symbol, int cooltime, double adjustValue, double adjustRateValue)
    {
        // The percent comes off first, then the flat value, and the cast truncates. With cooltime
        // 60, rates 10 and 0, adjustRateValue 20 and adjustValue 3, this gives 60 - 18 - 3 = 39.
        return (int)(cooltime - cooltime * (m_petReviveTimeRate[0] + m_petReviveTimeRate[symbol] + adjustRateValue) * 0.01 - adjustValue);
    }

    public void ChangeEquipment(EquipmentType type, Equipment equipment)
    {
        // Only fills the slot. The stat change is made separately through AddEquipmentBuff and
        // ClearEquipmentBuff.
        userEquipment.equipments[type] = equipment;
    }

    /// <summary>
    /// The weapon adds to the character's attack and the armor to its health.
    /// </summary>
    public void AddEquipmentBuff(EquipmentType type, double statValue)
    {
        var character = GetCharacter();
        if (character != null)
            character.Stat.AddEquipmentStat(getEquipmentStat(type), statValue);
    }

    public void ClearEquipmentBuff(EquipmentType type)
    {
        var character = GetCharacter();
        if (character != null)
            character.Stat.ClearEquipmentStat(getEquipmentStat(type));
    }

    private static CreatureStatType getEquipmentStat(EquipmentType type)
    {
        return type == EquipmentType.kWeapon ? CreatureStatType.Attack : CreatureStatType.MaxHealth;
    }

    public override bool ToTarget(Passive passive)
    {
        m_appliedPassives.Add(passive);
        adjust(passive, passive.option);
        return true;
    }

    public override bool EndPassive(Passive passive)
    {
        m_appliedPassives.Remove(passive);
        // Subtracts the same option that ToTarget added, so the two calls must pair and the option
        // must stay unchanged in between. The subtraction happens even for a passive that was
        // never applied.
        adjust(passive, -passive.option);
        return true;
    }

    public override bool IsApplied(Passive passive)
    {
        return m_appliedPassives.Contains(passive);
    }

    private void adjust(Passive passive, double option)
    {
        // Other target types change no rate here, but they are still listed as applied.
        switch (passive.targetType)
        {
            case PassiveTargetType.kOfflineRewardSpeed:
                adjustOfflineRewardSpeedRateValue += option;
                break;
            case PassiveTargetType.kSoulStoneConsumption_PurchaseTreasure:
                adjustPurchaseTreasureConsumptionRateValue += option;
                break;
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_AllType:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Hammer:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Sword:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Bow:
            case PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_Wand:
                // Subtracting the all-type value makes it slot 0 and gives each symbol its offset.
                // This matches CalculateLevelUpPetCost's indexing by symbol only while these
                // target types follow SymbolType's order.
                m_levelUpPetCostRate[passive.targetType - PassiveTargetType.kGoldenKeyConsumption_PetLevelUp_AllType] += option;
                break;
            case PassiveTargetType.kDeathPetReviveTime_AllType:
            case PassiveTargetType.kDeathPetReviveTime_Hammer:
            case PassiveTargetType.kDeathPetReviveTime_Sword:
            case PassiveTargetType.kDeathPetReviveTime_Bow:
            case PassiveTargetType.kDeathPetReviveTime_Wand:
                m_petReviveTimeRate[passive.targetType - PassiveTargetType.kDeathPetReviveTime_AllType] += option;
                break;
        }
    }

    /// <summary>
    /// The empty override keeps the base play-time update from running for the user.
    /// </summary>
    public override void updatePlayTime(double dt) { }

    /// <summary>
    /// Each attack of the party also counts once toward every attack-rate passive.
    /// </summary>
    public override void AddAttackCount(Creature creature)
    {
        base.AddAttackCount(creature);

        var passives = userPassive.GetPassives(PassiveConditionType.kAttackRate);
        for (int i = 0; i < passives.Count; ++i)
            passives[i].AddConditionCount(1);
    }

    public override double GetRewardCost(MonsterPosGroupData posGroupData, out CostType costType)
    {
        // The user side has no reward cost: it always gives 0 with kInvalid.
        costType = CostType.kInvalid;
        return 0;
    }
}
