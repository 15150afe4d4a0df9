/*
 * One user's id paired with that user's encoded public data string.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserPublicDataInfo
    {
        [ProtoMember(1)]
        public string UserID { get; set; }

        [ProtoMember(2)]
        public string EncodedPublicData { get; set; }
    }
}
