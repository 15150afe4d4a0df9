/*
 * Rewards for a receive, as a list of RewardResultInfo entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class PostReceiveResultMessage
    {
        [ProtoMember(1)]
        public List<RewardResultInfo> RewardResultList { get; set; }
    }
}
