/*
 * Serializable save record that declares no fields and carries no data.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class EquipmentInfo
    {
    }
}
