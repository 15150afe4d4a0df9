/*
 * Syncs ClientTimeManager with a local backend's server time and checks its daily, weekly and
 * monthly reset points, then checks how forcing the time scale sets the frame-rate target.
 */
using System;
using GameServer;
using SPASUnity;
using UnityEngine;
using Xunit;

public class ClientTimeTests : IDisposable
{
    readonly BackendServer m_server = new BackendServer().Start();

    public ClientTimeTests()
    {
        Frames.FreshDataFolder();
        NetworkConfig.RequestUrl = m_server.Url;
    }

    public void Dispose()
    {
        m_server.Dispose();
    }

    [Fact]
    public void ServerTimeSyncsTheClockWhoseDayAndMonthResetAtMidnight()
    {
        SPASUnityManager.Initialize(NetworkConfig.serviceID, NetworkConfig.serviceSecret);
        SPASUnityManager.Instance.StartService();
        Frames.Until(SPASUnityManager.Instance.IsEnableService);
        var time = ClientTimeManager.Instance;
        ClientTimeManager.ServerCheckResultType? result = null;

        // Frames.Run drives the CheckServerTime coroutine on the manager; result holds its
        // outcome.
        Frames.Run(time, time.CheckServerTime(x => result = x));

        Assert.Equal(ClientTimeManager.ServerCheckResultType.Clean, result);
        DateTime now = time.UtcTime;
        Assert.InRange(now, DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow.AddSeconds(5));
        Assert.Equal(now.Date, time.TodayResetTime);
        Assert.Equal(now.DayOfWeek, time.GetCurrentDayOfWeek());
        // The month reset must be the first of this month at 00:00, give or take 1 ms.
        Assert.InRange(time.CurrentMonthResetTime, new DateTime(now.Year, now.Month, 1).AddMilliseconds(-1), new DateTime(now.Year, now.Month, 1).AddMilliseconds(1));
    }

    [Fact]
    public void AFastGameDropsTheFrameRateTarget()
    {
        // A 3x game lowers the target to 30; turning it off restores 45 and a time scale of 1.
        ClientTimeManager.Instance.ForceTimeScaleSetting(true, 3f);
        Assert.Equal(30, Application.targetFrameRate);

        ClientTimeManager.Instance.ForceTimeScaleSetting(false, 0f);
        Assert.Equal(45, Application.targetFrameRate);
        Assert.Equal(1f, Time.timeScale);
    }
}
