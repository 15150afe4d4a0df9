/*
 * Names the posts to receive by their long ids, all in one request.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class PostReceiveRequestMessage
    {
        [ProtoMember(1)]
        public List<long> PostIDList { get; set; }
    }
}
