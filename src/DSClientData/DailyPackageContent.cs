/*
 * Serializable state of one daily package: its mail and reward, its cost type and amount, the
 * allowed and done receipt counts, and reset and last-received times.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class DailyPackageContent
    {
        public int mailId;
        public int rewardId;
        public int costType;
        public double amount;
        public int totalReceiveCount;
        public int receivedCount;
        public DateTime resetTimeOfPurchaseDay;
        public DateTime lastReceivedTime;
    }
}
