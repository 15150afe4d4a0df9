/*
 * Returns a DeveloperPayload string, which PurchaseValidationRequestMessage also carries.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class PurchaseReadyResultMessage
    {
        [ProtoMember(1)]
        public string DeveloperPayload { get; set; }
    }
}
