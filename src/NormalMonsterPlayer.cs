using System.Collections.Generic;

/// <summary>
/// The monster side of a dungeon. It takes passives without tracking their effect.
/// </summary>
public class NormalMonsterPlayer : Player
{
    private List<Passive> m_appliedPassives = new List<Passive>();

    public NormalMonsterPlayer(PlayerInfo info) : base(info) { }

    public override bool ToTarget(Passive passive)
    {
        m_appliedPassives.Add(passive);
        return true;
    }

    public override bool EndPassive(Passive passive)
    {
        m_appliedPassives.Remove(passive);
        return true;
    }

    public override bool IsApplied(Passive passive)
    {
        return m_appliedPassives.Contains(passive);
    }

    public override void updatePlayTime(double dt) { }

    public override double GetRewardCost(MonsterPosGroupData posGroupData, out CostType costType)
    {
        costType = CostType.kInvalid;
        return 0;
    }
}
