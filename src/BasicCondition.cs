/// <summary>
/// Counts up: count 10 and addCount 5 need 20 at level 3, and each AddConditionCount adds to the
/// running total.
/// </summary>
public class BasicCondition : ConditionChecker
{
    public override void SetRequireConditionCount(double count, double addCount, int level)
    {
        requireConditionCount = count + (addCount * (level - 1));
    }

    public override void AddConditionCount(double count)
    {
        currentConditionCount += count;
    }
}
