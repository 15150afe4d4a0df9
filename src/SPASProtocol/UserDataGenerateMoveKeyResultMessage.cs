/*
 * Carries the move key string that UserDataLoadMoveKeyRequestMessage takes.
 */
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserDataGenerateMoveKeyResultMessage
    {
        [ProtoMember(1)]
        public string MoveKey { get; set; }
    }
}
