/// <summary>
/// The passive table's option_type as read by Passive. No value is named in code; see
/// OptionChangeType for 21.
/// </summary>
public enum PassiveOptionType
{
}
