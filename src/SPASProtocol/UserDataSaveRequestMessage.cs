/*
 * Sends the data to save as one encoded string.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserDataSaveRequestMessage
    {
        [ProtoMember(1)]
        public string EncodedData { get; set; }
    }
}
