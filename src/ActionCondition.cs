/// <summary>
/// Fires on the action itself, such as the character casting its active skill.
/// </summary>
public class ActionCondition : ConditionChecker
{
    public override void SetRequireConditionCount(double count, double addCount, int level)
    {
        requireConditionCount = count + (addCount * (level - 1));
    }

    public override void AddConditionCount(double count)
    {
        currentConditionCount += count;
    }

    public override bool Check()
    {
        return currentConditionCount > 0;
    }
}
