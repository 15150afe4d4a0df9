/// <summary>
/// Condition whose requirement grows by addCount per level above 1, whose current count is
/// overwritten rather than accumulated, and whose reset does nothing.
/// </summary>
public class UpdateCondition : ConditionChecker
{
    public override void SetRequireConditionCount(double count, double addCount, int level)
    {
        requireConditionCount = count + (addCount * (level - 1));
    }

    public override void AddConditionCount(double count)
    {
        currentConditionCount = count;
    }

    public override void ResetCurrentCondition() { }
}
