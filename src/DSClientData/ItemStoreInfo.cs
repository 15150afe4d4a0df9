/*
 * Serializable store record whose products list starts empty and holds product sales.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class ItemStoreInfo
    {
        public List<StoreProductInfo> products = new List<StoreProductInfo>();
    }
}
