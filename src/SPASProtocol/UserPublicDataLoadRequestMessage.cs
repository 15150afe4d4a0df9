/*
 * Asks the encoded public data stored under one DataKey.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserPublicDataLoadRequestMessage
    {
        [ProtoMember(1)]
        public string DataKey { get; set; }
    }
}
