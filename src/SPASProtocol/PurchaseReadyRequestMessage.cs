/*
 * Names the product and platform of a purchase; PlatformType defaults to GooglePlay.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class PurchaseReadyRequestMessage
    {
        [ProtoMember(1)]
        public PurchasePlatformType PlatformType { get; set; }

        [ProtoMember(2)]
        public string ProductID { get; set; }
    }
}
