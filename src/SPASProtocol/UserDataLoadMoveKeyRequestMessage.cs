/*
 * Sends a move key string, as UserDataGenerateMoveKeyResultMessage returns one.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserDataLoadMoveKeyRequestMessage
    {
        [ProtoMember(1)]
        public string MoveKey { get; set; }
    }
}
