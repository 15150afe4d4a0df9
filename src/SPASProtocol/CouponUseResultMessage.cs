/*
 * Carries a RewardResultInfo in protobuf field 1; a null one is not written.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class CouponUseResultMessage
    {
        [ProtoMember(1)]
        public RewardResultInfo RewardResult { get; set; }
    }
}
