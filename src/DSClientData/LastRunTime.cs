/*
 * Serializable record holding a single point in time as a DateTime.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class LastRunTime
    {
        public DateTime time;
    }
}
