using ProtoBuf;

namespace SPASProtocol
{
    /// <summary>
    /// What the server answers: the encoded result message, or an error and no message.
    /// </summary>
    [ProtoContract]
    public class ResultPacket
    {
        [ProtoMember(1)]
        public RequestErrorType Error { get; set; }

        [ProtoMember(2)]
        public byte[] Message { get; set; }
    }
}
