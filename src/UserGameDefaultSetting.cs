using System;
using UnityEngine;

/// <summary>
/// Puts the user's game settings in place before the game scene is loaded, then loads it.
/// </summary>
public class UserGameDefaultSetting : MonoBehaviour
{
    public void LoadingGameScene(Action loadScene)
    {
        Application.targetFrameRate = ApplicationMain.TargetFrameRate;
        loadScene();
    }
}
