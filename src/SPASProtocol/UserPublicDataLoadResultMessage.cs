/*
 * The encoded public data that was found, as one string.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserPublicDataLoadResultMessage
    {
        [ProtoMember(1)]
        public string EncodedPublicData { get; set; }
    }
}
