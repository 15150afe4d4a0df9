/// <summary>
/// Owner of the passives given as rewards; always enabled.
/// </summary>
public class RewardPassiveOwner : IPassiveOwner
{
    public static readonly RewardPassiveOwner Instance = new RewardPassiveOwner();

    public PassiveOwnerType GetOwnerType()
    {
        return PassiveOwnerType.kReward;
    }

    public ulong GetOwnerId()
    {
        return 0;
    }

    public bool EnableOwner()
    {
        return true;
    }

    public void StartPassive(Passive passive)
    {
    }
}
