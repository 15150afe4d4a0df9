/*
 * Purchase log entries; an empty list is not written and decodes as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class PurchaseLogResultMessage
    {
        [ProtoMember(1)]
        public List<PurchaseLogInfo> PurchaseLogInfoList { get; set; }
    }
}
