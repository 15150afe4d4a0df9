using ProtoBuf;

namespace SPASProtocol.Utility
{
    /// <summary>
    /// A mail on the server. It sits in this namespace, which SPASUnityManager imports and
    /// UserManager does not, because UserManager imports SPASProtocol and DSClientData together and
    /// means by PostInfo the client's saved mail (DSClientData.PostInfo).
    /// </summary>
    [ProtoContract]
    public class PostInfo
    {
        [ProtoMember(1)]
        public long PostID { get; set; }

        [ProtoMember(2)]
        public RewardResultInfo RewardResult { get; set; }
    }
}
