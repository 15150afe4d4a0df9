/*
 * Serializable wrapper keeping pet collection entries in one list, empty by default.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class PetCollectionInfoList
    {
        public List<PetCollectionInfo> petCollectionInfoList = new List<PetCollectionInfo>();
    }
}
