/*
 * Service id and secret; NetworkManager attaches the one given to SetService to every packet.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class ServiceAuthInfo
    {
        [ProtoMember(1)]
        public string ServiceID { get; set; }

        [ProtoMember(2)]
        public string ServiceSecret { get; set; }
    }
}
