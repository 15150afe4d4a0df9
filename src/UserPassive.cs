using System.Collections.Generic;
using DSClientData;

/// <summary>
/// Every passive the user has: pets', buff store's, rewards' and the character's. Each is aimed
/// at its targets when added; it then fires through its own condition.
/// </summary>
public class UserPassive
{
    private List<Passive> m_passives = new List<Passive>();

    public void AddPassive(Passive passive)
    {
        m_passives.Add(passive);
        passive.SetTargets();
    }

    private void removePassive(Passive passive)
    {
        passive.EndPassive();
        m_passives.Remove(passive);
    }

    public void LevelUpPassive(Passive passive, int addLevel)
    {
        passive.LevelUp(addLevel);
    }

    public List<Passive> GetPassives(PassiveConditionType type)
    {
        return m_passives.FindAll(x => x.conditionType == type);
    }

    public List<Passive> GetPassives(PassiveOwnerType type)
    {
        return m_passives.FindAll(x => x.owner.GetOwnerType() == type);
    }

    /// <summary>
    /// Aims every passive at the current party again and puts the effects of the active ones
    /// back, after the hero or the pets changed.
    /// </summary>
    public void ResetTargets()
    {
        for (int i = 0; i < m_passives.Count; ++i)
        {
            var passive = m_passives[i];
            bool inAction = passive.InAction;
            passive.EndPassive();
            passive.SetTargets();
            if (inAction)
                passive.ReapplyPassive();
        }
    }

    /// <summary>
    /// Puts a reward passive in force at the reward's level, replacing the one it renews: a
    /// game-speed buff replaces any game-speed buff, others the same passive id.
    /// </summary>
    public void UpdateRewardPassiveInfo(RewardPassiveInfo info)
    {
        removeRewardPassive(info);

        var passive = new Passive(info.passiveId, info.passiveLevel, RewardPassiveOwner.Instance);
        AddPassive(passive);
        passive.ReapplyPassive();
    }

    public void RemoveRewardPassiveInfo(RewardPassiveInfo info)
    {
        var passive = GetPassives(PassiveOwnerType.kReward).Find(x => x.id == info.passiveId);
        if (passive != null)
            removePassive(passive);
    }

    private void removeRewardPassive(RewardPassiveInfo info)
    {
        bool isGameSpeedBuff = (PassiveTargetType)info.passiveTargetType == PassiveTargetType.kGameSpeed_Fix;
        var passive = GetPassives(PassiveOwnerType.kReward).Find(x => isGameSpeedBuff ? x.targetType == PassiveTargetType.kGameSpeed_Fix : x.id == info.passiveId);
        if (passive != null)
            removePassive(passive);
    }

    public void ClearCharacterPassives()
    {
        foreach (var passive in GetPassives(PassiveOwnerType.kCharacter))
            removePassive(passive);
    }
}
