/*
 * Serializable growth record of one pet: identity, grade, awakening, levels, count, revive time
 * and passives; a new record's count starts at 1 and its passive list empty.
 */
using System;
using System.Collections.Generic;

namespace DSClientData
{
    [Serializable]
    public class PetGrowthInfo
    {
        public ulong instanceId;
        public int dataId;
        public int grade;
        public int awaken;
        public int petLevel;
        public int statLevel;
        public int count = 1;
        public DateTime reviveTime;
        public List<PassiveSkillInfo> passiveInfos = new List<PassiveSkillInfo>();
    }
}
