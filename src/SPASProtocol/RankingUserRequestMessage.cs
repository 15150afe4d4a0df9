/*
 * Asks the rows of the listed user ids in one ranking; an empty list is sent as no field and
 * decodes as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingUserRequestMessage
    {
        [ProtoMember(1)]
        public string RankingKey { get; set; }

        [ProtoMember(2)]
        public List<string> RankingUserList { get; set; }

        [ProtoMember(3)]
        public bool IsBeforeSeason { get; set; }
    }
}
