/// <summary>
/// Values of the passive table's time_type: 1 is unlimited and 11 is timed with an expiry
/// (UserManager.AddRewardPassiveInfo and AddReward test these numbers).
/// </summary>
public enum PassiveTimeType
{
    kInfinity = 1,
    kSecond = 11,
    kAfterSecond = 12,
}
