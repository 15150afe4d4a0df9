/*
 * One UserPublicDataInfo per user found; an empty list decodes as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace SPASProtocol
{
    [ProtoContract]
    public class UserPublicDataResultMessage
    {
        [ProtoMember(1)]
        public List<UserPublicDataInfo> UserPublicDataList { get; set; }
    }
}
