/// <summary>
/// Counts toward a passive's condition: the passive fires when Check passes.
/// </summary>
public abstract class ConditionChecker
{
    public double requireConditionCount;
    public double currentConditionCount;

    public abstract void SetRequireConditionCount(double count, double addCount, int level);

    public abstract void AddConditionCount(double count);

    public virtual bool Check()
    {
        return currentConditionCount >= requireConditionCount;
    }

    public virtual void ResetCurrentCondition()
    {
        currentConditionCount = 0;
    }
}
