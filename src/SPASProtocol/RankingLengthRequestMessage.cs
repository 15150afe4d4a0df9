/*
 * Asks the length of the ranking under RankingKey; IsBeforeSeason is false by default.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingLengthRequestMessage
    {
        [ProtoMember(1)]
        public string RankingKey { get; set; }

        [ProtoMember(2)]
        public bool IsBeforeSeason { get; set; }
    }
}
