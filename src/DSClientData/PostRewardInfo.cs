/*
 * Serializable reward a mail carries: its cost type, id and amount.
 */
using System;

namespace DSClientData
{
    [Serializable]
    public class PostRewardInfo
    {
        public int costType;
        public int id;
        public double amount;
    }
}
