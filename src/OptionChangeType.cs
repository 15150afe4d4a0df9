/// <summary>
/// Values of the passive table's option_type. 21 grows geometrically (Passive.update uses the same
/// rule for option_type 21).
/// </summary>
public enum OptionChangeType
{
    kRegenRateAdd = 21,
}
