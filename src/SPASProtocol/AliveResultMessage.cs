/*
 * An empty protobuf message; only its type tells the receiver anything.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class AliveResultMessage
    {
    }
}
