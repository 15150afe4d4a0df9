/*
 * Serializable sales state of one store product: sold count and last purchase time.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class StoreProductInfo
    {
        public int storeProductDataId;
        public int soldCount;
        public DateTime lastPurchaseTime;
    }
}
