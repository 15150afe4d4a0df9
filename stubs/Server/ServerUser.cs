// Stand-in for the backend's account record: auth, nickname, saved data, mailbox and used coupons.
using System.Collections.Generic;
using SPASProtocol;
using SPASProtocol.Utility;

namespace GameServer
{
    public class ServerUser
    {
        public UserAuthInfo Auth;
        public string Nickname;
        public bool Banned;
        public string EncodedData;
        public readonly Dictionary<string, string> PublicData = new Dictionary<string, string>();
        public readonly List<PostInfo> Posts = new List<PostInfo>();
        public readonly HashSet<string> UsedCoupons = new HashSet<string>();
    }
}
