/// <summary>
/// kNone is 0; daily and monthly follow as 1 and 2.
/// </summary>
public enum StockType
{
    kNone,
    kDaily,
    kMonthly,
}
