/*
 * Carries the requested nickname as a single string field.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserNicknameChangeRequestMessage
    {
        [ProtoMember(1)]
        public string Nickname { get; set; }
    }
}
