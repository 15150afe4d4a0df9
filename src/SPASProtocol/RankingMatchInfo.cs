/*
 * One match candidate: user id, score and that user's encoded data string.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingMatchInfo
    {
        [ProtoMember(1)]
        public string UserID { get; set; }

        [ProtoMember(2)]
        public double Score { get; set; }

        [ProtoMember(3)]
        public string EncodedData { get; set; }
    }
}
