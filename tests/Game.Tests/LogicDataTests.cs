using System;
using System.Collections.Generic;
using System.IO;
using DSCommon;
using GameServer;
using PelbeLor.Library;
using Xunit;

public class LogicDataTests
{
    public LogicDataTests()
    {
        Frames.FreshDataFolder();
        TMonoSingleton<LogicDataManager>.Instance.ResetDataStorage();
    }

    static List<(bool, float)> readAll()
    {
        var steps = new List<(bool, float)>();
        Frames.Run(TMonoSingleton<LogicDataManager>.Instance, TMonoSingleton<LogicDataManager>.Instance.CheckReadLogicData((done, progress) => steps.Add((done, progress))));
        return steps;
    }

    [Fact]
    public void CheckReadLogicDataLoadsEveryTableFromResources()
    {
        var steps = readAll();

        Assert.Equal(27, steps.Count);
        Assert.Equal((true, 1f), steps[26]);
        Assert.All(steps.GetRange(0, 26), step => Assert.False(step.Item1));
        var data = TMonoSingleton<LogicDataManager>.Instance;
        Assert.NotEmpty(data.MonsterDataStorage.MonsterDataDict);
        Assert.NotEmpty(data.SceneDataStorage.SceneDataDict[SceneType.kGame].uiList);
        Assert.NotEmpty(data.WordFilterDataStorage.ProhibitableWords);
    }

    [Fact]
    public void MonstersPastTheLastLevelBandKeepGrowingByItsFactor()
    {
        var bands = TMonoSingleton<LogicDataManager>.Instance.MonsterPosGroupDataStorage;
        var normalBands = bands.DungeonTypeMonsterPosGroupDataDict[DungeonType.kNormal];
        var last = normalBands[normalBands.Count - 1];
        last.last_stage_id = 12;
        double atk, hp, nextAtk, nextHp;

        bands.GetAdjustDungeonLevelValue(DungeonType.kNormal, last.last_stage_id, out atk, out hp);
        bands.GetAdjustDungeonLevelValue(DungeonType.kNormal, last.last_stage_id + 1, out nextAtk, out nextHp);

        Assert.Equal(atk * last.monster_atk_add, nextAtk, 6);
        Assert.Equal(hp * last.monster_hp_add, nextHp, 6);
    }

    [Fact]
    public void CheckReadLogicDataLoadsTheBundleDownloadedFromTheServer()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "LogicData")))
        {
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        }
        string english = Path.Combine(folder, "string_en.plist");
        File.WriteAllText(english, new System.Text.RegularExpressions.Regex("<dict>").Replace(File.ReadAllText(english), "<dict><key>bundle_check</key><string>from the bundle</string>", 1));
        File.WriteAllText(Path.Combine(folder, "word_filter.txt"), "badword\nidiot\n");

        using (var server = new BackendServer(folder).Start())
        {
            var downloader = TMonoSingleton<AssetBundleDownLoader>.Instance;
            bool isNew = false, saved = false;
            downloader.SetURL(server.BundleUrl, server.BundleUrl);
            Frames.Run(downloader, downloader.CheckNewVersion(r => isNew = r));
            Frames.Run(downloader, downloader.Download(r => saved = r));
            Assert.True(isNew);
            Assert.True(saved);

            Frames.Run(downloader, downloader.CheckNewVersion(r => isNew = r));
            Assert.False(isNew);
        }

        var steps = readAll();
        Assert.Equal((true, 1f), steps[steps.Count - 1]);
        var strings = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage;
        strings.ChangeLanguage(SupportLanguage.kEnglish, true);
        Assert.Equal("from the bundle", strings.GetString("bundle_check"));
        Assert.Equal(new[] { "badword", "idiot" }, TMonoSingleton<LogicDataManager>.Instance.WordFilterDataStorage.ProhibitableWords);
        UnityEngine.Object.DestroyImmediate(TMonoSingleton<AssetBundleDownLoader>.Instance.gameObject);
    }

    [Fact]
    public void StringsFollowTheLanguageAndAMissingKeyShowsIt()
    {
        var strings = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage;

        strings.ChangeLanguage(SupportLanguage.kEnglish);
        string english = strings.GetString("popup_desc_information");
        strings.ChangeLanguage(SupportLanguage.kKorean);
        string korean = strings.GetString("popup_desc_information");
        strings.ChangeLanguage(SupportLanguage.kRussian);

        Assert.NotEqual(english, korean);
        Assert.Equal(SupportLanguage.kEnglish, strings.CurrentSupportedLanguage);
        Assert.Equal(english, strings.GetString("popup_desc_information"));
        Assert.Equal("String Bag Key Not Found\nno_such_key", strings.GetString("no_such_key"));
    }
}
