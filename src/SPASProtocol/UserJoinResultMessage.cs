/*
 * Returns a UserAuthInfo, the id and key pair that a later login sends.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserJoinResultMessage
    {
        [ProtoMember(1)]
        public UserAuthInfo UserAuth { get; set; }
    }
}
