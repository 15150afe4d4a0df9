/*
 * One ranking row, returned by both rank and user queries: user id, rank and score.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingInfo
    {
        [ProtoMember(1)]
        public string UserID { get; set; }

        [ProtoMember(2)]
        public long Rank { get; set; }

        [ProtoMember(3)]
        public double Score { get; set; }
    }
}
