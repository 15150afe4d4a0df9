/*
 * One purchase log entry, holding only a product id string.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class PurchaseLogInfo
    {
        [ProtoMember(1)]
        public string ProductID { get; set; }
    }
}
