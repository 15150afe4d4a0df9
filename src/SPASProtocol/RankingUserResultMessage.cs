/*
 * The rows for the asked users, as RankingInfo entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingUserResultMessage
    {
        [ProtoMember(1)]
        public List<RankingInfo> RankingList { get; set; }
    }
}
