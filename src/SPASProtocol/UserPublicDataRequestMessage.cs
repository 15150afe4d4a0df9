/*
 * Asks the public data under DataKey for each listed user id.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserPublicDataRequestMessage
    {
        [ProtoMember(1)]
        public string DataKey { get; set; }

        [ProtoMember(2)]
        public List<string> UserIDList { get; set; }
    }
}
