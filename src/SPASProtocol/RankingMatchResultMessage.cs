/*
 * Matches found, as RankingMatchInfo entries; an empty list decodes as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingMatchResultMessage
    {
        [ProtoMember(1)]
        public List<RankingMatchInfo> RankingMatchInfoList { get; set; }
    }
}
