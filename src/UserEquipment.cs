using System.Collections.Generic;

/// <summary>
/// The character's worn weapon and armor; an empty slot holds null.
/// </summary>
public class UserEquipment
{
    public Dictionary<EquipmentType, Equipment> equipments = new Dictionary<EquipmentType, Equipment>()
    {
        { EquipmentType.kWeapon, null },
        { EquipmentType.kArmor, null },
    };

    public Equipment GetEquipment(EquipmentType type)
    {
        return equipments[type];
    }
}
