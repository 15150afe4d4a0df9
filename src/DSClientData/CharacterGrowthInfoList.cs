/*
 * Serializable wrapper keeping character growth records in one list, empty by default.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class CharacterGrowthInfoList
    {
        public List<CharacterGrowthInfo> characterInfoList = new List<CharacterGrowthInfo>();
    }
}
