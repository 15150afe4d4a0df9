/*
 * The saved data, sent back as one encoded string.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserDataLoadResultMessage
    {
        [ProtoMember(1)]
        public string EncodedData { get; set; }
    }
}
