/// <summary>
/// Not an enum: the code passes a SymbolType to CommonLogic.GetSymbolStat(int)
/// (CharacterAttackProcessor), compares Creature.GetSymbol() with both (int)SymbolType.kNone and
/// SymbolType.none, and switches on (SymbolType)symbol with SymbolType cases. Members are int
/// constants; the struct converts to int implicitly and from int by cast. Data tables store
/// symbols as 1 to 4 (Hammer, Sword, Bow, Wand) and the code relies on that range being
/// contiguous; none is the same value as kNone.
/// </summary>
public struct SymbolType
{
    public const int kNone = 0;
    public const int kHammer = 1;
    public const int kSword = 2;
    public const int kBow = 3;
    public const int kWand = 4;
    public const int none = kNone;

    private readonly int m_value;

    private SymbolType(int value)
    {
        m_value = value;
    }

    public static implicit operator int(SymbolType symbol)
    {
        return symbol.m_value;
    }

    public static explicit operator SymbolType(int value)
    {
        return new SymbolType(value);
    }

    public override string ToString()
    {
        return m_value.ToString();
    }
}
