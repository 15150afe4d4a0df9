/*
 * Carries a purchase to validate: product, receipt, platform and region, with the DeveloperPayload
 * string that PurchaseReadyResultMessage returns.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class PurchaseValidationRequestMessage
    {
        [ProtoMember(1)]
        public string DeveloperPayload { get; set; }

        [ProtoMember(2)]
        public string ProductID { get; set; }

        [ProtoMember(3)]
        public string Receipt { get; set; }

        [ProtoMember(4)]
        public PurchasePlatformType PlatformType { get; set; }

        [ProtoMember(5)]
        public string Region { get; set; }
    }
}
