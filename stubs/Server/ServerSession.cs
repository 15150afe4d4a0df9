// Stand-in for the backend's login session: its user, the last request number seen and why it closed.
using SPASProtocol;

namespace GameServer
{
    public class ServerSession
    {
        public ServerUser User;
        public long RequestNum;
        /// <summary>NONE while open; SESSION_ENDED or SESSION_DUPLICATED once closed.</summary>
        public RequestErrorType Closed;
    }
}
