using System.Collections.Generic;
using PelbeLor.Library;

/// <summary>
/// The monster side of a dungeon. It takes passives without tracking their effect. Each of its
/// attacks counts toward the user's passives that fire on taking damage.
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

    public override void AddAttackCount(Creature creature)
    {
        base.AddAttackCount(creature);

        var passives = TMonoSingleton<UserManager>.Instance.userPlayer.userPassive.GetPassives(PassiveConditionType.kGetDamageRate);
        for (int i = 0; i < passives.Count; ++i)
            passives[i].AddConditionCount(1);
    }

    /// <summary>
    /// One kill pays the story's kill cost, grown by the kill reward rate of every normal stage
    /// before the current one.
    /// </summary>
    public override double GetRewardCost(MonsterPosGroupData posGroupData, out CostType costType)
    {
        var logicData = TMonoSingleton<LogicDataManager>.Instance;
        var storyData = logicData.BattleStoryDataStorage.BattleStoryDataDict[1];
        costType = (CostType)storyData.monsterkill_cost_type;
        return storyData.monsterkill_cost * logicData.MonsterPosGroupDataStorage.GetNormalDungeonMonsterKillRewardRate(TMonoSingleton<DungeonManager>.Instance.GetNormalDungeon().Level - 1);
    }
}
