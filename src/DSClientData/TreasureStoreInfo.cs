/*
 * Serializable treasure store state: an expiry time, product sales records, and summon products
 * with their enable times.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class TreasureStoreInfo
    {
        public DateTime expiredTime;
        public List<StoreProductInfo> products = new List<StoreProductInfo>();
        public List<StoreSummonInfo> summonProducts = new List<StoreSummonInfo>();
    }
}
