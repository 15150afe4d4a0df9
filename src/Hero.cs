using PelbeLor.Library;

/// <summary>
/// A hero the user owns, with its character data and the levels of its weapon and armor (0 for
/// none).
/// </summary>
public class Hero
{
    public ulong instanceId;
    public int id;
    public CharacterData data;
    public int weaponLevel;
    public int armorLevel;

    public Hero(ulong instanceId, int id, int weaponLevel, int armorLevel)
    {
        this.instanceId = instanceId;
        this.id = id;
        this.weaponLevel = weaponLevel;
        this.armorLevel = armorLevel;
        data = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.CharacterDataDict[id];
    }
}
