/*
 * Match search on one ranking; the field numbers 1 to 6, not the names or their order, fix the
 * wire layout.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingMatchRequestMessage
    {
        [ProtoMember(1)]
        public string RankingKey { get; set; }

        [ProtoMember(2)]
        public double ScoreStart { get; set; }

        [ProtoMember(3)]
        public double ScoreEnd { get; set; }

        [ProtoMember(4)]
        public int Retry { get; set; }

        [ProtoMember(5)]
        public int Count { get; set; }

        [ProtoMember(6)]
        public double ScoreAdd { get; set; }
    }
}
