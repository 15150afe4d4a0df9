/// <summary>
/// Each counted event fires with a chance: the requirement is that chance in percent.
/// </summary>
public class ChanceCondition : ConditionChecker
{
    public override void SetRequireConditionCount(double count, double addCount, int level)
    {
        requireConditionCount = count + (addCount * (level - 1));
    }

    public override void AddConditionCount(double count)
    {
        currentConditionCount = count;
    }

    public override bool Check()
    {
        return currentConditionCount > 0 && CommonLogic.CheckChance(requireConditionCount);
    }
}
