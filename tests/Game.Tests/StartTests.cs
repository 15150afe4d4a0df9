using System;
using System.Globalization;
using System.IO;
using GameServer;
using IgaworksUnityAOS;
using PelbeLor.Library;
using SPASProtocol;
using SPASUnity;
using SPASUnity.Networks;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, driven like the example: the boot scene's roots, the server stand-in on
/// loopback, and the player's frames.
/// </summary>
public class StartTests : IDisposable
{
    readonly BackendServer m_server = new BackendServer().Start();
    readonly string m_folder;

    public StartTests()
    {
        m_folder = Frames.FreshDataFolder();
        NetworkConfig.RequestUrl = m_server.Url;
    }

    public void Dispose()
    {
        quit();
        m_server.Dispose();
    }

    static void boot()
    {
        var uiRoot = new GameObject("UI Root");
        new GameObject("PopupCanvas").transform.SetParent(uiRoot.transform, false);
        new GameObject("ApplicationMain").AddComponent<ApplicationMain>();
        new GameObject("AppsFlyer").AddComponent<AppsFlyerComponent>();
        GameObject.Find("ApplicationMain/m_objectStartButton").SetActive(false);
        Frames.For(3f);
    }

    /// <summary>Leaves the game as closing it would: its objects and the backend session go; the save stays.</summary>
    static void quit()
    {
        TMonoSingleton<UIManager>.Instance.PopupController.ClearPopups();
        Application.LoadLevelAsync("Quit");
        foreach (var manager in new MonoBehaviour[] { SPASUnityManager.Instance, NetworkManager.Instance, UserManager.Instance })
        {
            UnityEngine.Object.DestroyImmediate(manager.gameObject);
        }
        Frames.For(Frames.Step);
    }

    static bool startButtonShown()
    {
        return GameObject.Find("ApplicationMain/m_objectStartButton") != null;
    }

    static void click(string typeAndMethod)
    {
        Assert.Equal("called " + typeAndMethod, PlayerLoop.Call(typeAndMethod, new string[0]));
        PlayerLoop.Step(Frames.Step);
    }

    static void playGame()
    {
        click("ApplicationMain.PlayGame");
        Frames.Until(() => UnityEngine.Object.FindObjectOfType<ApplicationMain>() == null
            && TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kGame && !TMonoSingleton<SceneManager>.Instance.IsLoading);
    }

    static bool screenShows(string text)
    {
        return PlayerLoop.Screen().Exists(x => x.EndsWith(": " + text));
    }

    static string text(string key)
    {
        return TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(key);
    }

    [Fact]
    public void FirstBootShowsTheTermsThenTheStartButtonAndALaterBootTheLiveOpsPopup()
    {
        boot();
        Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.DevKey);
        Assert.True(screenShows(text("popup_title_terms")));
        Assert.False(startButtonShown());

        click("UITermsPopup.OkayButtonClicked");
        Assert.True(startButtonShown());

        quit();
        IgaworksUnityPluginAOS.LiveOps.ShownPopups.Clear();
        boot();
        Assert.False(screenShows(text("popup_title_terms")));
        Assert.Equal(new[] { "logo_en" }, IgaworksUnityPluginAOS.LiveOps.ShownPopups);
        Assert.True(startButtonShown());
    }

    [Theory]
    [InlineData("en-US", "en")]
    [InlineData("ko-KR", "ko")]
    [InlineData("ja-JP", "jp")]
    [InlineData("zh-CN", "cn")]
    [InlineData("zh-TW", "tw")]
    public void FirstBootUnderEachRegisteredLanguageShowsTheTermsInThatLanguage(string culture, string code)
    {
        var systemCulture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            boot();
        }
        finally
        {
            CultureInfo.CurrentUICulture = systemCulture;
        }
        var strings = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage;
        Assert.Equal(code, strings.GetLanguageCode(strings.CurrentSupportedLanguage));
        Assert.True(screenShows(text("popup_title_terms")));
    }

    [Fact]
    public void VersionThreeSaveDataIsConvertedAtBootAndAFailedConversionBlocksPlay()
    {
        SaveDataTests.saveSeason1Data(3);
        boot();
        click("UITermsPopup.OkayButtonClicked");
        Assert.Equal(5, ClientSaveData.DataVersion);
        Assert.True(startButtonShown());

        quit();
        Frames.FreshDataFolder();
        SaveDataTests.saveSeason1Data(2);
        PlayerPrefs.SetString("petinfolist", "not save data");
        boot();
        Assert.True(screenShows("데이터 변환 실패"));
        click("UITermsPopup.OkayButtonClicked");
        Assert.False(startButtonShown());
        Assert.Equal(2, ClientSaveData.DataVersion);
    }

    [Fact]
    public void PlayGameReachesTheGameSceneAndALaterStartLogsInWithTheSavedAccount()
    {
        boot();
        click("UITermsPopup.OkayButtonClicked");
        playGame();

        string userID = SPASUnityManager.Instance.UserID;
        Assert.NotEmpty(userID);
        Assert.True(File.Exists(Path.Combine(m_folder, "logicdata")));
        Assert.True(PlayerPrefs.HasKey("prologuedisplayed"));
        Assert.NotNull(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame));
        Frames.Until(() => UserManager.Instance.Gold > new BigInteger(0));

        quit();
        boot();
        Assert.False(screenShows(text("popup_title_terms")));
        playGame();
        Assert.Equal(userID, SPASUnityManager.Instance.UserID);
    }

    [Fact]
    public void TheServerStandInBelowTheMinimumVersionUnderMaintenanceOrBanningShowsItsPopup()
    {
        Func<bool> updateShown = () => screenShows(text("popup_desc_loaddata_fail1"));
        Func<bool> maintenanceShown = () => screenShows("Maintenance");
        Func<bool> bannedShown = () => screenShows(text("popup_desc_USER_HAS_BEEN_BANNED"));

        m_server.MinClientVersion = CommonLogic.ParseVersion("9.0.0");
        boot();
        click("UITermsPopup.OkayButtonClicked");
        click("ApplicationMain.PlayGame");
        Frames.Until(updateShown);

        quit();
        m_server.MinClientVersion = 0;
        m_server.State = ServiceState.UnderCheck;
        boot();
        click("ApplicationMain.PlayGame");
        Frames.Until(maintenanceShown);

        quit();
        m_server.State = ServiceState.Open;
        boot();
        playGame();
        m_server.Ban(SPASUnityManager.Instance.UserID);
        quit();
        boot();
        click("ApplicationMain.PlayGame");
        Frames.Until(bannedShown);
    }
}
