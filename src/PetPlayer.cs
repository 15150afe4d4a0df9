/*
 * Player subclass for the pet side: passives always target and end successfully, play-time updates
 * are ignored, attacks feed the user's damage-rate passives instead of a counter, and no reward is
 * given.
 */
using System;
using System.Collections.Generic;

public class PetPlayer : Player
{
    /// <summary>
    /// IsApplied checks membership in this list.
    /// </summary>
    private List<Passive> m_appliedPassives = new List<Passive>();

    public PetPlayer(PlayerInfo info) : base(info) { }

    public override bool IsApplied(Passive passive)
    {
        return m_appliedPassives.Contains(passive);
    }

    public override bool ToTarget(Passive passive)
    {
        return true;
    }

    public override bool EndPassive(Passive passive)
    {
        return true;
    }

    public override void updatePlayTime(double dt) { }

    /// <summary>
    /// Replaces the base counter: each attack adds 1 to the condition count of every user passive
    /// of type kGetDamageRate.
    /// </summary>
    public override void AddAttackCount(Creature creature)
    {
        var passives = UserManager.Instance.userPlayer.userPassive.GetPassives(PassiveConditionType.kGetDamageRate);
        for(int passiveIndex = 0; passiveIndex < passives.Count; ++passiveIndex)
        {
            passives[passiveIndex].AddConditionCount(1);
        }
    }

    public override double GetRewardCost(MonsterPosGroupData posGroupData, out CostType costType)
    {
        costType = CostType.kInvalid;
        return 0;
    }
}
