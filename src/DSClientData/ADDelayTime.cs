/*
 * Serializable save record holding a single last display time as a DateTime.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class ADDelayTime
    {
        public DateTime lastDisplayingTime;
    }
}
