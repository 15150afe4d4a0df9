/*
 * Serializable pet record: data id, grade, level, count and revive time; count starts at 0.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class PetInfo
    {
        public int dataId;
        public int grade;
        public int petLevel;
        public int count;
        public DateTime reviveTime;
    }
}
