using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class PostInfo
    {
        [ProtoMember(1)]
        public long PostID { get; set; }

        [ProtoMember(2)]
        public RewardResultInfo RewardResult { get; set; }
    }
}
