/*
 * Sets one score, a double, on the ranking named by RankingKey.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingSetScoreRequestMessage
    {
        [ProtoMember(1)]
        public string RankingKey { get; set; }

        [ProtoMember(2)]
        public double Score { get; set; }
    }
}
