/*
 * Sends encoded data together with a UserAuthInfo; the matching result carries a MoveKey string.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserDataGenerateMoveKeyRequestMessage
    {
        [ProtoMember(1)]
        public string EncodedData { get; set; }

        [ProtoMember(2)]
        public UserAuthInfo UserAuth { get; set; }
    }
}
