using System;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

public class SceneChangeTests : IDisposable
{
    public SceneChangeTests()
    {
        Frames.FreshDataFolder();
        DSAudioClipBox.ResetSceneAudioClips();
    }

    public void Dispose()
    {
        TMonoSingleton<UIManager>.Instance.DisposeOfCurrentSceneData();
        Application.LoadLevelAsync("Empty");
        Frames.For(Frames.Step);
    }

    static List<string> changeScene(SceneType scene, SceneTransitionAnimationType animation, Action<List<string>> eachFrame)
    {
        var calls = new List<string>();
        TMonoSingleton<SceneManager>.Instance.ChangeScene(scene, () => calls.Add("displayed"), () => calls.Add("loaded"), false, animation);
        Frames.Until(() =>
        {
            eachFrame(PlayerLoop.Screen());
            return calls.Count == 2;
        });
        Frames.For(Frames.Step);
        return calls;
    }

    [Fact]
    public void ChangeSceneRunsItsTransitionTheSceneInitializeMethodsAndTheCallbacks()
    {
        var calls = changeScene(SceneType.kRefreshGame, SceneTransitionAnimationType.kBasic, screen => { });
        Assert.Equal(new[] { "displayed", "loaded" }, calls);
        Assert.Equal(SceneType.kRefreshGame, TMonoSingleton<SceneManager>.Instance.CurrentScene);
        Assert.Null(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));

        bool halfShown = false;
        calls = changeScene(SceneType.kGame, SceneTransitionAnimationType.kFadeInOut, screen => halfShown |= screen.Exists(x => x.Contains("m_textProgress: 50")));

        Assert.Equal(new[] { "displayed", "loaded" }, calls);
        Assert.True(halfShown);
        Assert.NotNull(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));
        Assert.NotNull(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame));
        Assert.Null(UnityEngine.Object.FindObjectOfType<SceneTransition>());
        Assert.False(TMonoSingleton<SceneManager>.Instance.IsLoading);
    }

    [Fact]
    public void ASceneWithoutItsMasterStillEndsItsChange()
    {
        Action<SceneType> dropMaster = scene =>
        {
            while (GameObject.Find("SceneMaster") != null)
                UnityEngine.Object.DestroyImmediate(GameObject.Find("SceneMaster"));
        };
        TMonoSingleton<SceneManager>.Instance.OnSceneLoaded += dropMaster;

        var calls = changeScene(SceneType.kRefreshGame, SceneTransitionAnimationType.kFadeInOut, screen => { });
        TMonoSingleton<SceneManager>.Instance.OnSceneLoaded -= dropMaster;

        Assert.Equal(new[] { "displayed", "loaded" }, calls);
        Assert.False(TMonoSingleton<SceneManager>.Instance.IsLoading);
    }

    [Fact]
    public void AForcedChangeStopsTheLoadInProgress()
    {
        var scenes = TMonoSingleton<SceneManager>.Instance;
        var calls = new List<string>();
        var loaded = new List<SceneType>();
        Action<SceneType> onLoaded = loaded.Add;
        scenes.OnSceneLoaded += onLoaded;
        scenes.ChangeScene(SceneType.kChangeData, null, () => calls.Add("first"), false, SceneTransitionAnimationType.kFadeInOutBlack);
        PlayerLoop.Step(Frames.Step);

        scenes.ChangeScene(SceneType.kRefreshGame, null, () => calls.Add("forced"), true, SceneTransitionAnimationType.kFadeInOut);
        Frames.Until(() => calls.Count > 0);
        Frames.For(2f);
        scenes.OnSceneLoaded -= onLoaded;

        Assert.Equal(new[] { "forced" }, calls);
        Assert.Equal(new[] { SceneType.kRefreshGame }, loaded);
        Assert.Equal(SceneType.kRefreshGame, scenes.CurrentScene);
        Assert.False(scenes.IsLoading);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SceneTransition>());
    }
}
