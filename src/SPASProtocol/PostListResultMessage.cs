/*
 * The mail list answer; PostInfo here is the SPASProtocol.Utility type, not a client-side one.
 */
using System.Collections.Generic;
using ProtoBuf;
using SPASProtocol.Utility;

namespace SPASProtocol
{
    [ProtoContract]
    public class PostListResultMessage
    {
        [ProtoMember(1)]
        public List<PostInfo> PostList { get; set; }
    }
}
