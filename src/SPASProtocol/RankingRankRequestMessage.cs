/*
 * Asks a span of ranks, Start to End as longs, from one ranking key, with the IsBeforeSeason flag.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingRankRequestMessage
    {
        [ProtoMember(1)]
        public string RankingKey { get; set; }

        [ProtoMember(2)]
        public long Start { get; set; }

        [ProtoMember(3)]
        public long End { get; set; }

        [ProtoMember(4)]
        public bool IsBeforeSeason { get; set; }
    }
}
