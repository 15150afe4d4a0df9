/*
 * Logs in with a UserAuthInfo, the user's id and key pair.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserLoginRequestMessage
    {
        [ProtoMember(1)]
        public UserAuthInfo UserAuth { get; set; }
    }
}
