/*
 * Asks the service status for one market; Market defaults to GooglePlay.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class ServiceStatusRequestMessage
    {
        [ProtoMember(1)]
        public MarketType Market { get; set; }
    }
}
