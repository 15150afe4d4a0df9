/*
 * Wraps one ServiceStatusInfo; null when the server sends none.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class ServiceStatusResultMessage
    {
        [ProtoMember(1)]
        public ServiceStatusInfo ServiceStatus { get; set; }
    }
}
