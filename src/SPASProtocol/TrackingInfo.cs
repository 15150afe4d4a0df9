/*
 * Device, market, platform, region and version sent with every request: NetworkManager attaches
 * the object given to SetTracking to each packet.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class TrackingInfo
    {
        [ProtoMember(1)]
        public string DeviceID { get; set; }

        [ProtoMember(2)]
        public MarketType Market { get; set; }

        [ProtoMember(3)]
        public DevicePlatformType Platform { get; set; }

        [ProtoMember(4)]
        public string Region { get; set; }

        [ProtoMember(5)]
        public string Version { get; set; }
    }
}
