/*
 * Login answer: a session key string and the user's nickname.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserLoginResultMessage
    {
        [ProtoMember(1)]
        public string SessionKey { get; set; }

        [ProtoMember(2)]
        public string Nickname { get; set; }
    }
}
