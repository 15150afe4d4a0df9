/*
 * The ranking's length as a long; 0 when the field is absent.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class RankingLengthResultMessage
    {
        [ProtoMember(1)]
        public long Length { get; set; }
    }
}
