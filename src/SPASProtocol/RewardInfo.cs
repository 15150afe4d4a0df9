/*
 * One reward: type and id as ints and an Amount held as a long.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RewardInfo
    {
        [ProtoMember(1)]
        public int RewardType { get; set; }

        [ProtoMember(2)]
        public int TypeID { get; set; }

        [ProtoMember(3)]
        public long Amount { get; set; }
    }
}
