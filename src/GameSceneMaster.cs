using System;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The game scene's own initialize step: the effect pools, with the UI parent their on-screen
/// effects hang under.
/// </summary>
public class GameSceneMaster : MonoBehaviour
{
    public void GenerateEffect(Action<bool, float> taskDone)
    {
        var parent = new GameObject("UIEffectParent");
        parent.transform.SetParent(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame).transform, false);
        TMonoSingleton<EffectManager>.Instance.GenerateEffect();
        taskDone(true, 1.0f);
    }
}
