/*
 * Serializable store record listing each product's sold count and last purchase time.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class BuffStoreInfo
    {
        public List<StoreProductInfo> products = new List<StoreProductInfo>();
    }
}
