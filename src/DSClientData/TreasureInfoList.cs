/*
 * Serializable wrapper keeping treasure records in one list, empty by default.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class TreasureInfoList
    {
        public List<TreasureInfo> treasureInfoList = new List<TreasureInfo>();
    }
}
