using System;
using System.Collections;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Before the game scene: reads every logic-data table, showing the progress, then hands over
/// to the scene load.
/// </summary>
public class UserGameDefaultSetting : MonoBehaviour
{
    [SerializeField]
    private Text m_textProgress;

    public void LoadingGameScene(Action loadScene)
    {
        StartCoroutine(loadingGameSceneRoutine(loadScene));
    }

    private IEnumerator loadingGameSceneRoutine(Action loadScene)
    {
        bool isDone = false;
        StartCoroutine(TMonoSingleton<LogicDataManager>.Instance.CheckReadLogicData((done, progress) =>
        {
            m_textProgress.text = string.Format("{0:P0}", progress);
            isDone = done;
        }));

        while (isDone == false)
        {
            yield return null;
        }

        loadScene();
    }
}
