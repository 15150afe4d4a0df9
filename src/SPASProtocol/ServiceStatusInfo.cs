/*
 * Service status inside ServiceStatusResultMessage: state, notice, bundle, three client version
 * ints and a market url; an unset State reads as Open and unset versions as 0.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class ServiceStatusInfo
    {
        [ProtoMember(1)]
        public ServiceState State { get; set; }

        [ProtoMember(2)]
        public string Notice { get; set; }

        [ProtoMember(3)]
        public string Bundle { get; set; }

        [ProtoMember(4)]
        public int MinClientVersion { get; set; }

        [ProtoMember(5)]
        public int AllowClientVersion { get; set; }

        [ProtoMember(6)]
        public int NewClientVersion { get; set; }

        [ProtoMember(7)]
        public string MarketUrl { get; set; }
    }
}
