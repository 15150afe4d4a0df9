/*
 * Rows for the requested rank span, each a RankingInfo.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingRankResultMessage
    {
        [ProtoMember(1)]
        public List<RankingInfo> RankingList { get; set; }
    }
}
