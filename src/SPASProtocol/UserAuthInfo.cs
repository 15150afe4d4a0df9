/*
 * User id and key; join and move-key load return one, and login sends one.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserAuthInfo
    {
        [ProtoMember(1)]
        public string UserID { get; set; }

        [ProtoMember(2)]
        public string UserKey { get; set; }
    }
}
