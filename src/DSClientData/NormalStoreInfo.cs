/*
 * Serializable store record keeping the sales state of its products in a list.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class NormalStoreInfo
    {
        public List<StoreProductInfo> products = new List<StoreProductInfo>();
    }
}
