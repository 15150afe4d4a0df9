/*
 * A currency log entry in protobuf fields: the currency name, its value, the change, and three
 * free string parameters.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class LogCurrencyRequestMessage
    {
        /// <summary>
        /// Tag numbers, not names, identify fields on the wire; renumbering one breaks its readers.
        /// </summary>
        [ProtoMember(1)]
        public string CurrencyName { get; set; }

        [ProtoMember(2)]
        public long CurrencyValue { get; set; }

        [ProtoMember(3)]
        public long ChangeAmount { get; set; }

        [ProtoMember(4)]
        public string Param1 { get; set; }

        [ProtoMember(5)]
        public string Param2 { get; set; }

        [ProtoMember(6)]
        public string Param3 { get; set; }
    }
}
