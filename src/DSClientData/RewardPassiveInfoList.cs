/*
 * Serializable wrapper keeping granted passive records in one list, empty by default.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class RewardPassiveInfoList
    {
        public List<RewardPassiveInfo> rewardPassiveInfoList = new List<RewardPassiveInfo>();
    }
}
