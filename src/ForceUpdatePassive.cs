/// <summary>
/// Re-aims the user's passives when the party changes.
/// </summary>
public static class ForceUpdatePassive
{
    public static void CharacterChanged()
    {
        UserManager.Instance.userPlayer.userPassive.ResetTargets();
    }

    public static void PetPartyChanged()
    {
        UserManager.Instance.userPlayer.userPassive.ResetTargets();
    }
}
