/*
 * Sends an encoded data string for a ranking key, with a DefaultScore double that reads as 0 when
 * unset.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingMatchDataSaveRequestMessage
    {
        [ProtoMember(1)]
        public string RankingKey { get; set; }

        [ProtoMember(2)]
        public string EncodedData { get; set; }

        [ProtoMember(3)]
        public double DefaultScore { get; set; }
    }
}
