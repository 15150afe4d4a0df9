/// <summary>
/// What a passive belongs to: a pet, the buff store, a reward. The passive fires only while its
/// owner is enabled.
/// </summary>
public interface IPassiveOwner
{
    PassiveOwnerType GetOwnerType();
    ulong GetOwnerId();
    bool EnableOwner();
    void StartPassive(Passive passive);
}
