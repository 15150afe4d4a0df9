/*
 * Serializable summon product with the time its gacha becomes enabled.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class StoreSummonInfo
    {
        public int storeSummonDataId;
        public DateTime enableGachaTime;
    }
}
