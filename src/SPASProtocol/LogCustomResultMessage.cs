/*
 * Carries no fields, so success shows only as ResultPacket.Error equal to NONE.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class LogCustomResultMessage
    {
    }
}
