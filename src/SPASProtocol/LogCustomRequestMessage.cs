/*
 * A named custom log entry with its value and three free string parameters, in protobuf fields 1
 * to 5.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class LogCustomRequestMessage
    {
        [ProtoMember(1)]
        public string LogName { get; set; }

        [ProtoMember(2)]
        public string LogValue { get; set; }

        [ProtoMember(3)]
        public string Param1 { get; set; }

        [ProtoMember(4)]
        public string Param2 { get; set; }

        [ProtoMember(5)]
        public string Param3 { get; set; }
    }
}
