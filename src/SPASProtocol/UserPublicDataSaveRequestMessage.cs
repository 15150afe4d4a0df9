/*
 * Sends an encoded public data string to store under DataKey.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserPublicDataSaveRequestMessage
    {
        [ProtoMember(1)]
        public string DataKey { get; set; }

        [ProtoMember(2)]
        public string EncodedPublicData { get; set; }
    }
}
