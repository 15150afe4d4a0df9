// Stand-in for the game's backend service: decodes each posted RequestPacket and answers it from state kept in memory, the accounts also in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using SPASProtocol;
using SPASProtocol.Utility;

namespace GameServer
{
    public partial class BackendServer
    {
        readonly object m_lock = new object();
        readonly Dictionary<string, ServerUser> m_users = new Dictionary<string, ServerUser>();
        readonly Dictionary<string, ServerSession> m_sessions = new Dictionary<string, ServerSession>();
        readonly Dictionary<string, ServerUser> m_moveKeys = new Dictionary<string, ServerUser>();
        readonly Dictionary<string, Dictionary<string, RankingMatchInfo>> m_rankings = new Dictionary<string, Dictionary<string, RankingMatchInfo>>();
        long m_lastPostID;
        static readonly JsonSerializerOptions s_accountsFormat = new JsonSerializerOptions() { IncludeFields = true, PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate };
        readonly string m_accountsFile;
        string m_savedAccounts;

        /// <summary>UnderCheck is maintenance.</summary>
        public ServiceState State { get; set; } = ServiceState.Open;
        public string Notice { get; set; } = string.Empty;
        public int MinClientVersion { get; set; }
        public int AllowClientVersion { get; set; }
        public Dictionary<string, RewardResultInfo> Coupons { get; } = new Dictionary<string, RewardResultInfo>();
        /// <summary>Currency and custom logs, one line each.</summary>
        public List<string> Logs { get; } = new List<string>();

        public void Ban(string userID)
        {
            lock (m_lock)
            {
                m_users[userID].Banned = true;
            }
        }

        public void EndSessions()
        {
            lock (m_lock)
            {
                closeSessions(null, RequestErrorType.SESSION_ENDED);
            }
        }

        public void SendPost(string userID, RewardResultInfo reward)
        {
            lock (m_lock)
            {
                m_users[userID].Posts.Add(new PostInfo() { PostID = ++m_lastPostID, RewardResult = reward });
            }
        }

        byte[] answerRequest(byte[] body)
        {
            var packet = ProtobufUtility.Deserialize<RequestPacket>(body);
            var type = typeof(RequestPacket).Assembly.GetType(packet.MessageType ?? string.Empty);
            var result = new ResultPacket();
            object answer = RequestErrorType.UNKNOWN_REQUEST;
            if (type != null && type.Namespace == "SPASProtocol")
            {
                lock (m_lock)
                {
                    answer = handle(ProtobufUtility.Deserialize(type, packet.Message ?? new byte[0]), packet.Session);
                    saveAccounts();
                }
            }
            if (answer is RequestErrorType error)
                result.Error = error;
            else
                result.Message = ProtobufUtility.Serialize(answer);
            return ProtobufUtility.Serialize(result);
        }

        /// <summary>Returns the result message, or a RequestErrorType.</summary>
        object handle(object message, SessionAuthInfo auth)
        {
            switch (message)
            {
                case UserJoinRequestMessage _:
                    var joined = new ServerUser() { Auth = new UserAuthInfo() { UserID = (m_users.Count + 1).ToString("D8"), UserKey = Guid.NewGuid().ToString("N") } };
                    m_users.Add(joined.Auth.UserID, joined);
                    return new UserJoinResultMessage() { UserAuth = joined.Auth };
                case UserLoginRequestMessage m:
                    var login = m.UserAuth == null ? null : findUser(m.UserAuth.UserID);
                    if (login == null || login.Auth.UserKey != m.UserAuth.UserKey)
                        return RequestErrorType.USER_AUTH_FAIL;
                    if (login.Banned)
                        return RequestErrorType.USER_HAS_BEEN_BANNED;
                    return new UserLoginResultMessage() { SessionKey = openSession(login), Nickname = login.Nickname };
                case ServiceStatusRequestMessage _:
                    return new ServiceStatusResultMessage()
                    {
                        ServiceStatus = new ServiceStatusInfo() { State = State, Notice = Notice, Bundle = BundleUrl, MinClientVersion = MinClientVersion, AllowClientVersion = AllowClientVersion },
                    };
                case ServiceServerTimeRequestMessage _:
                    return new ServiceServerTimeResultMessage() { ServerTime = DateTime.UtcNow };
            }

            ServerSession session;
            if (auth == null || !m_sessions.TryGetValue(auth.SessionKey ?? string.Empty, out session))
                return RequestErrorType.SESSION_AUTH_FAIL;
            if (session.Closed != RequestErrorType.NONE)
                return session.Closed;
            if (auth.RequestNum <= session.RequestNum)
                return RequestErrorType.SESSION_AUTH_FAIL;
            session.RequestNum = auth.RequestNum;
            var user = session.User;
            if (user.Banned)
                return RequestErrorType.USER_HAS_BEEN_BANNED;

            switch (message)
            {
                case AliveRequestMessage _:
                    return new AliveResultMessage();
                case UserNicknameChangeRequestMessage m:
                    if (m_users.Values.Any(x => x != user && x.Nickname == m.Nickname))
                        return RequestErrorType.NICKNAME_DUPLICATED;
                    user.Nickname = m.Nickname;
                    return new UserNicknameChangeResultMessage();
                case UserDataSaveRequestMessage m:
                    user.EncodedData = m.EncodedData;
                    return new UserDataSaveResultMessage();
                case UserDataLoadRequestMessage _:
                    return new UserDataLoadResultMessage() { EncodedData = user.EncodedData };
                case UserPublicDataSaveRequestMessage m:
                    user.PublicData[m.DataKey ?? string.Empty] = m.EncodedPublicData;
                    return new UserPublicDataSaveResultMessage();
                case UserPublicDataLoadRequestMessage m:
                    return new UserPublicDataLoadResultMessage() { EncodedPublicData = user.PublicData.GetValueOrDefault(m.DataKey ?? string.Empty) };
                case UserPublicDataRequestMessage m:
                    return new UserPublicDataResultMessage()
                    {
                        UserPublicDataList = (m.UserIDList ?? new List<string>()).Select(findUser)
                            .Where(x => x != null && x.PublicData.ContainsKey(m.DataKey ?? string.Empty))
                            .Select(x => new UserPublicDataInfo() { UserID = x.Auth.UserID, EncodedPublicData = x.PublicData[m.DataKey ?? string.Empty] }).ToList(),
                    };
                case UserDataGenerateMoveKeyRequestMessage m:
                    if (m.UserAuth == null || m.UserAuth.UserID != user.Auth.UserID)
                        return RequestErrorType.USER_AUTH_FAIL;
                    user.EncodedData = m.EncodedData;
                    var moveKey = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
                    m_moveKeys[moveKey] = user;
                    return new UserDataGenerateMoveKeyResultMessage() { MoveKey = moveKey };
                case UserDataLoadMoveKeyRequestMessage m:
                    ServerUser moved;
                    if (!m_moveKeys.Remove(m.MoveKey ?? string.Empty, out moved))
                        return RequestErrorType.MOVE_KEY_NOT_FOUND;
                    return new UserDataLoadMoveKeyResultMessage() { UserAuth = moved.Auth, SessionKey = openSession(moved), EncodedData = moved.EncodedData };
                case CouponUseRequestMessage m:
                    RewardResultInfo coupon;
                    if (!Coupons.TryGetValue(m.CouponKey ?? string.Empty, out coupon))
                        return RequestErrorType.COUPON_NOT_FOUND;
                    if (!user.UsedCoupons.Add(m.CouponKey))
                        return RequestErrorType.COUPON_USED;
                    return new CouponUseResultMessage() { RewardResult = coupon };
                case PurchaseReadyRequestMessage _:
                    return new PurchaseReadyResultMessage() { DeveloperPayload = Guid.NewGuid().ToString("N") };
                case PurchaseValidationRequestMessage _:
                    // No billing here: no receipt is ever valid.
                    return RequestErrorType.PURCHASE_VALIDATION_FAIL;
                case PurchaseLogRequestMessage _:
                    return new PurchaseLogResultMessage();
                case PostListRequestMessage _:
                    return new PostListResultMessage() { PostList = user.Posts.ToList() };
                case PostReceiveRequestMessage m:
                    var received = user.Posts.Where(x => m.PostIDList != null && m.PostIDList.Contains(x.PostID)).ToList();
                    user.Posts.RemoveAll(received.Contains);
                    return new PostReceiveResultMessage() { RewardResultList = received.Select(x => x.RewardResult).ToList() };
                case RankingSetScoreRequestMessage m:
                    rankingEntry(m.RankingKey, user).Score = m.Score;
                    return new RankingSetScoreResultMessage();
                case RankingUserRequestMessage m:
                    var wanted = m.RankingUserList ?? new List<string>();
                    return new RankingUserResultMessage() { RankingList = ranked(m.RankingKey, m.IsBeforeSeason).Where(x => wanted.Contains(x.UserID)).ToList() };
                case RankingRankRequestMessage m:
                    return new RankingRankResultMessage() { RankingList = ranked(m.RankingKey, m.IsBeforeSeason).Where(x => x.Rank >= m.Start && x.Rank <= m.End).ToList() };
                case RankingLengthRequestMessage m:
                    return new RankingLengthResultMessage() { Length = ranked(m.RankingKey, m.IsBeforeSeason).Count };
                case RankingMatchDataSaveRequestMessage m:
                    var isNew = !ranking(m.RankingKey).ContainsKey(user.Auth.UserID);
                    var entry = rankingEntry(m.RankingKey, user);
                    if (isNew)
                        entry.Score = m.DefaultScore;
                    entry.EncodedData = m.EncodedData;
                    return new RankingMatchDataSaveResultMessage();
                case RankingMatchRequestMessage m:
                    return new RankingMatchResultMessage() { RankingMatchInfoList = match(m, user) };
                case LogCurrencyRequestMessage m:
                    Logs.Add(string.Join("|", user.Auth.UserID, m.CurrencyName, m.CurrencyValue, m.ChangeAmount, m.Param1, m.Param2, m.Param3));
                    return new LogCurrencyResultMessage();
                case LogCustomRequestMessage m:
                    Logs.Add(string.Join("|", user.Auth.UserID, m.LogName, m.LogValue, m.Param1, m.Param2, m.Param3));
                    return new LogCustomResultMessage();
            }
            return RequestErrorType.UNKNOWN_REQUEST;
        }

        void loadAccounts()
        {
            if (m_accountsFile == null || !File.Exists(m_accountsFile))
                return;
            m_savedAccounts = File.ReadAllText(m_accountsFile);
            foreach (var user in JsonSerializer.Deserialize<List<ServerUser>>(m_savedAccounts, s_accountsFormat))
                m_users.Add(user.Auth.UserID, user);
            m_lastPostID = m_users.Values.SelectMany(x => x.Posts).Select(x => x.PostID).DefaultIfEmpty().Max();
        }

        /// <summary>Writes the accounts to the file when a request has changed them.</summary>
        void saveAccounts()
        {
            var accounts = m_accountsFile == null ? null : JsonSerializer.Serialize(m_users.Values, s_accountsFormat);
            if (accounts != m_savedAccounts)
                File.WriteAllText(m_accountsFile, m_savedAccounts = accounts);
        }

        ServerUser findUser(string userID)
        {
            return m_users.GetValueOrDefault(userID ?? string.Empty);
        }

        /// <summary>A new login closes the user's older sessions as duplicated.</summary>
        string openSession(ServerUser user)
        {
            closeSessions(user, RequestErrorType.SESSION_DUPLICATED);
            var key = Guid.NewGuid().ToString("N");
            m_sessions.Add(key, new ServerSession() { User = user });
            return key;
        }

        void closeSessions(ServerUser user, RequestErrorType reason)
        {
            foreach (var session in m_sessions.Values)
            {
                if ((user == null || session.User == user) && session.Closed == RequestErrorType.NONE)
                    session.Closed = reason;
            }
        }

        Dictionary<string, RankingMatchInfo> ranking(string rankingKey)
        {
            Dictionary<string, RankingMatchInfo> entries;
            if (!m_rankings.TryGetValue(rankingKey ?? string.Empty, out entries))
                m_rankings.Add(rankingKey ?? string.Empty, entries = new Dictionary<string, RankingMatchInfo>());
            return entries;
        }

        RankingMatchInfo rankingEntry(string rankingKey, ServerUser user)
        {
            RankingMatchInfo entry;
            if (!ranking(rankingKey).TryGetValue(user.Auth.UserID, out entry))
                ranking(rankingKey).Add(user.Auth.UserID, entry = new RankingMatchInfo() { UserID = user.Auth.UserID });
            return entry;
        }

        /// <summary>Highest score first, ranks from 1. No season has ended here, so the one before is empty.</summary>
        List<RankingInfo> ranked(string rankingKey, bool isBeforeSeason)
        {
            if (isBeforeSeason)
                return new List<RankingInfo>();
            return ranking(rankingKey).Values.OrderByDescending(x => x.Score)
                .Select((x, i) => new RankingInfo() { UserID = x.UserID, Rank = i + 1, Score = x.Score }).ToList();
        }

        /// <summary>Other users with match data scored in the range; each retry widens the range on both sides by the score step, or without one by its width.</summary>
        List<RankingMatchInfo> match(RankingMatchRequestMessage m, ServerUser user)
        {
            var others = ranking(m.RankingKey).Values.Where(x => x.UserID != user.Auth.UserID && x.EncodedData != null).ToList();
            double width = m.ScoreAdd != 0 ? m.ScoreAdd : m.ScoreEnd - m.ScoreStart;
            var found = new List<RankingMatchInfo>();
            for (int i = 0; i <= m.Retry && found.Count < m.Count; i++)
                found = others.Where(x => x.Score >= m.ScoreStart - width * i && x.Score <= m.ScoreEnd + width * i).Take(m.Count).ToList();
            return found;
        }
    }
}
