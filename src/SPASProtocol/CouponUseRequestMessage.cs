/*
 * Sends one coupon key as protobuf field 1; the tag fixes its wire position.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class CouponUseRequestMessage
    {
        [ProtoMember(1)]
        public string CouponKey { get; set; }
    }
}
