using System.Collections.Generic;
using DSClientData;

/// <summary>
/// A pet in a pet war, built from the info's data id, grade, level and passive levels rather than
/// from the user's pets; the other side's pets are enemies.
/// </summary>
public class PetWarCreature : PetCreature
{
    public PetWarCreature(CreatureRenderer renderer, CreatureInfo info)
        : base(renderer, info, new Pet(info.id, info.grade, info.level, getPassiveInfos(info)))
    {
    }

    private static List<PassiveSkillInfo> getPassiveInfos(CreatureInfo info)
    {
        var infos = new List<PassiveSkillInfo>();
        for (int i = 0; i < info.passiveIds.Count; ++i)
            infos.Add(new PassiveSkillInfo { id = info.passiveIds[i], level = info.passiveLevels[i] });
        return infos;
    }

    public override bool IsEnemy()
    {
        return m_info.isPetWarEnemy;
    }
}
