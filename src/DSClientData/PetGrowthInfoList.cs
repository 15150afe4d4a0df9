/*
 * Serializable wrapper keeping pet growth records in one list, empty by default.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class PetGrowthInfoList
    {
        public List<PetGrowthInfo> petInfoList = new List<PetGrowthInfo>();
    }
}
