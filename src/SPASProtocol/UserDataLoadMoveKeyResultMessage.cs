/*
 * Answer to a move-key load: the user's id and key, a session key and the encoded data.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserDataLoadMoveKeyResultMessage
    {
        [ProtoMember(1)]
        public UserAuthInfo UserAuth { get; set; }

        [ProtoMember(2)]
        public string SessionKey { get; set; }

        [ProtoMember(3)]
        public string EncodedData { get; set; }
    }
}
