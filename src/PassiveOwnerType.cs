/// <summary>
/// Owner kinds returned by IPassiveOwner.GetOwnerType, numbered 0 to 3 in order.
/// </summary>
public enum PassiveOwnerType
{
    kPet,
    kBuffStore,
    kReward,
    kCharacter,
}
