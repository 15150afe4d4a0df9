/// <summary>
/// Condition whose requirement is (count + addCount * (level - 1)) / 100, and which accumulates
/// added counts while skipping NaN.
/// </summary>
public class TimeTypeCondition : ConditionChecker
{
    public override void SetRequireConditionCount(double count, double addCount, int level)
    {
        requireConditionCount = (count * 0.01) + (addCount * 0.01 * (level - 1));
    }

    public override void AddConditionCount(double count)
    {
        if (!double.IsNaN(count))
        {
            currentConditionCount += count;
        }
    }
}
