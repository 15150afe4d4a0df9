using System;
using System.Linq;
using System.Reflection;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

/// <summary>
/// The game scene as it is entered: an empty save, the user loaded as the scene loads it, and
/// the UI built by UIManager from the Scene table.
/// </summary>
public class GameScene : IDisposable
{
    public readonly UserManager User;
    public readonly UIGame UI;

    public GameScene()
    {
        Frames.FreshDataFolder();
        TMonoSingleton<LogicDataManager>.Instance.ResetDataStorage();
        TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.ChangeLanguage(SupportLanguage.kEnglish);
        User = UserManager.Instance;

        // The scene change (SceneManager) sets the current scene before building its UI.
        typeof(SceneManager).GetField("m_currentScene", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(SceneManager.Instance, SceneType.kGame);
        UIManager.Instance.InitializeCurrentSceneData();
        UI = (UIGame)UIManager.Instance.GetUI(UIType.kGame);
        PlayerLoop.Step(Frames.Step);
    }

    /// <summary>A click on the first active component of the type, as the player's "call" does.</summary>
    public void Click(string typeAndMethod, params string[] args)
    {
        Assert.Equal("called " + typeAndMethod, PlayerLoop.Call(typeAndMethod, args));
        PlayerLoop.Step(Frames.Step);
    }

    /// <summary>The active texts on the screen.</summary>
    public string[] Screen(string path = "")
    {
        return PlayerLoop.Screen().Where(x => x.Contains(path)).Select(x => x.Substring(x.IndexOf(": ") + 2)).ToArray();
    }

    /// <summary>Leaves the scene as a scene change does: popups, UI and game speed reset.</summary>
    public void Dispose()
    {
        ClientTimeManager.Instance.SetDefaultTimeScale();
        UIManager.Instance.PopupController.ClearPopups();
        UIManager.Instance.DisposeOfCurrentSceneData();
        PlayerLoop.Step(Frames.Step);
        UnityEngine.Object.DestroyImmediate(User.gameObject);
    }
}
