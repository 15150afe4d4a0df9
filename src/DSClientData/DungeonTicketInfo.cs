/*
 * Serializable record of the current ticket count and the next charge time.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class DungeonTicketInfo
    {
        public int current;
        public DateTime nextChargeTime;
    }
}
