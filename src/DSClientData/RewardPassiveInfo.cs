/*
 * Serializable granted passive: id, level, target type as an int, and an expiredTime with a
 * useExpiredTime flag beside it.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class RewardPassiveInfo
    {
        public int passiveId;
        public int passiveLevel;
        public int passiveTargetType;
        public bool useExpiredTime;
        public DateTime expiredTime;
    }
}
