/// <summary>
/// A product stock of 0 means unlimited.
/// </summary>
public enum StockConstant
{
    kUnlimit = 0,
}
