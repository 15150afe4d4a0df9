/*
 * NetworkManager adds one to RequestNum before each request that needs the session.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class SessionAuthInfo
    {
        [ProtoMember(1)]
        public string SessionKey { get; set; }

        [ProtoMember(2)]
        public long RequestNum { get; set; }
    }
}
