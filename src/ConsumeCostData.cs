/// <summary>
/// A change of one currency for the server's currency log: cost is negative when spent.
/// </summary>
public class ConsumeCostData
{
    public CostType type;
    public double cost;
    public string description;
    public string option;
}
