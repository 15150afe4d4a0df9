/*
 * Serializable growth record of one character: instance, data id, weapon and armor levels.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class CharacterGrowthInfo
    {
        public ulong instanceId;
        public int dataId;
        public int weaponLevel;
        public int armorLevel;
    }
}
