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
}
