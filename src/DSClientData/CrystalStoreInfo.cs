/*
 * Serializable store record whose products list holds sold counts and last purchase times.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class CrystalStoreInfo
    {
        public List<StoreProductInfo> products = new List<StoreProductInfo>();
    }
}
