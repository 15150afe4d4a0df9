using ProtoBuf;

namespace SPASProtocol
{
    /// <summary>
    /// What NetworkManager posts: one encoded request message with the credentials it travels with.
    /// </summary>
    [ProtoContract]
    public class RequestPacket
    {
        [ProtoMember(1)]
        public string MessageType { get; set; }

        [ProtoMember(2)]
        public byte[] Message { get; set; }

        [ProtoMember(3)]
        public ServiceAuthInfo Service { get; set; }

        [ProtoMember(4)]
        public TrackingInfo Tracking { get; set; }

        [ProtoMember(5)]
        public SessionAuthInfo Session { get; set; }
    }
}
