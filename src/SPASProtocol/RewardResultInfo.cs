/*
 * RewardList starts empty, so it is not null even when decoded without entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RewardResultInfo
    {
        [ProtoMember(1)]
        public List<RewardInfo> RewardList { get; set; } = new List<RewardInfo>();
    }
}
