/*
 * Serializable wrapper keeping pet records in one list, empty by default.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class PetInfoList
    {
        public List<PetInfo> petInfoList = new List<PetInfo>();
    }
}
