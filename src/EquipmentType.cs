/// <summary>
/// kWeapon is 0 and kArmor 1, matching the int type that equipment rows store.
/// </summary>
public enum EquipmentType
{
    kWeapon,
    kArmor,
}
