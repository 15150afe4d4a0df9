/*
 * The server's clock, sent back as a System.DateTime.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class ServiceServerTimeResultMessage
    {
        [ProtoMember(1)]
        public System.DateTime ServerTime { get; set; }
    }
}
