using System.IO;
using PelbeLor.Library;
using Xunit;

public class NetworkConfigTests
{
    static string config(string version, string notice)
    {
        return "<key>" + version + "</key><dict><key>status</key><dict><key>notice</key><string>" + notice
            + "</string><key>state</key><integer>0</integer><key>minDataVersion</key><integer>1</integer><key>minClientVersion</key><string>1.0.0</string></dict>"
            + "<key>join</key><string>j</string><key>login</key><string>l</string><key>request</key><string>r" + version
            + "</string><key>cash</key><string>c</string><key>assetBundle</key><string>a</string><key>assetBundle_china</key><string>b</string></dict>";
    }

    [Fact]
    public void LoadReadsTheConfigFromAFileUrlAndPicksTheConfigForAVersion()
    {
        string folder = Frames.FreshDataFolder();
        File.WriteAllText(Path.Combine(folder, ServerStatus.kFileNameAOS),
            "<plist><dict><key>server</key><dict>" + config("1.0.0", "old") + config("1.2.0", "new") + "</dict></dict></plist>");
        ServerStatus.kServerStatusUrl = "file://" + folder + "/";

        var status = new ServerStatus();
        Frames.Run(TMonoSingleton<LogicDataManager>.Instance, status.Load());

        Assert.True(status.CanPlay());
        var data = status.networkConfigData;
        Assert.Equal("r1.0.0", data.GetConfig(CommonLogic.ParseVersion("1.1.5")).request);
        Assert.Equal("r1.2.0", data.GetConfig(CommonLogic.ParseVersion("1.3.0")).request);
        Assert.Null(data.GetConfig(CommonLogic.ParseVersion("0.9.0")));
        Assert.Equal("new", data.GetSystemNotice(CommonLogic.ParseVersion("1.2.0")));
    }

    [Fact]
    public void AMissingConfigLeavesPlayDisabled()
    {
        ServerStatus.kServerStatusUrl = "file://" + Frames.FreshDataFolder() + "/";

        var status = new ServerStatus();
        Frames.Run(TMonoSingleton<LogicDataManager>.Instance, status.Load());

        Assert.False(status.CanPlay());
    }
}
