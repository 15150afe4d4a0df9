/*
 * Runs SPASUnityManager against a local BackendServer reached through NetworkConfig.RequestUrl,
 * starting from a fresh data folder. start() initializes the manager, starts its service and steps
 * frames until the service is enabled. restart() destroys the manager objects so a later start()
 * builds them anew, and Dispose does this before it stops the server. Tests wait on callbacks by
 * stepping frames with Frames.Until.
 */
using System;
using System.IO;
using GameServer;
using SPASProtocol;
using SPASUnity;
using SPASUnity.Networks;
using Xunit;

public class BackendTests : IDisposable
{
    readonly BackendServer m_server = new BackendServer().Start();

    public BackendTests()
    {
        Frames.FreshDataFolder();
        NetworkConfig.RequestUrl = m_server.Url;
    }

    public void Dispose()
    {
        restart();
        m_server.Dispose();
    }

    static void restart()
    {
        UnityEngine.Object.DestroyImmediate(SPASUnityManager.Instance.gameObject);
        UnityEngine.Object.DestroyImmediate(NetworkManager.Instance.gameObject);
    }

    static SPASUnityManager start()
    {
        SPASUnityManager.Initialize(NetworkConfig.serviceID, NetworkConfig.serviceSecret);
        SPASUnityManager.Instance.StartService();
        Frames.Until(SPASUnityManager.Instance.IsEnableService);
        return SPASUnityManager.Instance;
    }

    [Fact]
    public void FirstStartJoinsAndLaterStartWithItsOwnServerLogsInWithSavedAuth()
    {
        // Both starts use their own server over the same accounts file, and only restart() comes
        // between them, so the client keeps its saved data; the second start must come back with
        // the first user's id.
        string accounts = Path.Combine(UnityEngine.Application.persistentDataPath, "ServerAccounts.json");
        Func<string> startWithOwnServer = () =>
        {
            using (var server = new BackendServer(null, accounts).Start())
            {
                NetworkConfig.RequestUrl = server.Url;
                return start().UserID;
            }
        };
        string userID = startWithOwnServer();
        restart();

        Assert.NotEmpty(userID);
        Assert.Equal(userID, startWithOwnServer());
    }

    [Fact]
    public void UserDataSavedIsLoadedBack()
    {
        string loaded = null;
        // The load runs in the save's success callback, so it can only read after the save has
        // finished.
        start().UserDataSave("level 7", () => SPASUnityManager.Instance.UserDataLoad(x => loaded = x, null), null);

        Frames.Until(() => loaded != null);
        Assert.Equal("level 7", loaded);
    }

    [Fact]
    public void SessionErrorLogsInAgainAndReplays()
    {
        var manager = start();
        // With the server's sessions ended, the save must still reach its success callback, after
        // a new login and a replay.
        m_server.EndSessions();
        bool saved = false;
        manager.UserDataSave("after relogin", () => saved = true, null);

        Frames.Until(() => saved);
    }

    [Fact]
    public void BannedUserRaisesUserBannedEvent()
    {
        bool banned = false;
        Action onBanned = () => banned = true;
        // UserBannedEvent is static, so the handler is removed at the end to keep it out of later
        // tests.
        SPASUnityManager.UserBannedEvent += onBanned;
        var manager = start();
        m_server.Ban(manager.UserID);
        manager.StartService();

        Frames.Until(() => banned);
        SPASUnityManager.UserBannedEvent -= onBanned;
    }

    [Fact]
    public void ServiceStatusAndServerTimeArrive()
    {
        m_server.Notice = "hello";
        ServiceStatusInfo status = null;
        DateTime? time = null;
        SPASUnityManager.Initialize(NetworkConfig.serviceID, NetworkConfig.serviceSecret);
        SPASUnityManager.Instance.ServiceStatus(MarketType.GooglePlay, x => status = x, null);
        SPASUnityManager.Instance.ServerTime(x => time = x, null);

        Frames.Until(() => status != null && time != null);
        Assert.Equal(m_server.BundleUrl, status.Bundle);
        Assert.Equal("hello", status.Notice);
        Assert.InRange(time.Value, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
    }

    [Fact]
    public void RankingMatchWidensItsRangeByTheScoreStep()
    {
        bool saved = false;
        start().RankingMatchDataSave("petwar", "party", 100, () => saved = true, null);
        Frames.Until(() => saved);
        restart();
        // The fresh data folder after restart() drops the client's saved data before the second
        // start() and the match request.
        Frames.FreshDataFolder();

        System.Collections.Generic.List<RankingMatchInfo> found = null;
        start().RankingMatch("petwar", 0, 10, 100, 1, 5, x => found = x, null);

        Frames.Until(() => found != null);
        Assert.Equal("party", Assert.Single(found).EncodedData);
    }

    [Fact]
    public void AConnectionFailureAfterASuccessfulReplayIsReplayedToo()
    {
        var manager = start();
        int saved = 0;
        RequestErrorType? error = null;
        for (int i = 1; i <= 2; i++)
        {
            Frames.Until(() => !NetworkManager.Instance.InProcessing());
            // Each round points RequestUrl at https on the http server so the save fails to
            // connect, then restores it so the replay can reach the server. Round two checks that
            // a failure after a successful replay is replayed as well, with onFail never called.
            NetworkConfig.RequestUrl = m_server.Url.Replace("http:", "https:");
            manager.UserDataSave("save " + i, () => saved++, x => error = x);
            NetworkConfig.RequestUrl = m_server.Url;

            Frames.Until(() => saved == i || error != null);
            Assert.Null(error);
        }
    }

    [Fact]
    public void UnknownCouponReachesOnFail()
    {
        RequestErrorType? error = null;
        start().CouponUse("NO-SUCH-KEY", null, x => error = x);

        Frames.Until(() => error != null);
        Assert.Equal(RequestErrorType.COUPON_NOT_FOUND, error);
    }
}
