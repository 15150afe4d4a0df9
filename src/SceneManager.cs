/*
 * Runs scene changes as one coroutine at a time: it resets shared managers, loads the level
 * asynchronously under a transition prefab, runs the scene's initialize methods through that
 * transition and then fires the caller's callbacks. IsLoading stays true from the start of the
 * coroutine until the transition's end animation finishes, and ChangeScene refuses new requests
 * during that time unless forced.
 */
using UnityEngine;
using System;
using System.Collections;
using PelbeLor.Library;

public class SceneManager : TMonoSingleton<SceneManager>
{
    SceneType m_currentScene;
    Action m_loadedCallback;

    DateTime time;

    SceneTransition m_sceneTransition;
    Coroutine m_changeSceneCoroutine;

    public event Action<SceneType> OnSceneLoaded;

    public bool IsLoading { get; private set; }
    public SceneType CurrentScene { get { return m_currentScene; } }

    public override void Initialize()
    {
        m_currentScene = SceneType.kLogoScene;

        // Keeps the screen awake from startup.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    public override void Destroy()
    {

    }
    /// <summary>
    /// Skipped while a load is running unless isForce is set, in which case the running load
    /// coroutine is stopped and its transition object destroyed before the new load starts.
    /// </summary>
    public void ChangeScene(SceneType scene, Action sceneDisplayed = null, Action loadedCallback = null, bool isForce = false, SceneTransitionAnimationType animationType = SceneTransitionAnimationType.kBasic)
    {
        if(IsLoading)
        {
            // A forced change stops the running coroutine and destroys its transition; IsLoading
            // stays set because the new coroutine sets it again.
            if(isForce == true)
            {
                if (null != m_changeSceneCoroutine)
                    StopCoroutine(m_changeSceneCoroutine);
                if (null != m_sceneTransition)
                    m_sceneTransition.DestroyObject();
            }
            else
            {
                return;
            }
        }

        time = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;

        m_changeSceneCoroutine = StartCoroutine(ChangeSceneCoroutine(scene, sceneDisplayed, loadedCallback, isForce, animationType));
    }
    IEnumerator ChangeSceneCoroutine(SceneType scene, Action sceneDisplayed, Action loadedCallback, bool isForce, SceneTransitionAnimationType animationType)
    {
        IsLoading = true;

        TMonoSingleton<UpdateManager>.Instance.Clear();
        TMonoSingleton<ClientTimeManager>.Instance.ForceTimeScaleSetting(false, 0.0f);
        TMonoSingleton<ClientTimeManager>.Instance.SetDefaultTimeScale();

        Time.timeScale = 1.0f;

		TMonoSingleton<UIManager>.Instance.DisposeOfCurrentSceneData();

        // The dictionary indexer throws KeyNotFoundException when no SceneData is registered for
        // the scene.
        SceneData nextSceneData = TMonoSingleton<LogicDataManager>.Instance.SceneDataStorage.SceneDataDict[scene];

		// The transition is created before the load starts, and its Awake marks it
		// DontDestroyOnLoad so it survives the level swap.
		m_sceneTransition = GetSceneTransition(animationType);
	    m_sceneTransition.SetCanvasCamera();
        m_sceneTransition.PlayAnimation();

		var async = loadLevel(nextSceneData.sceneName);

		// Loading fills the first 30 percent of the bar: a load progress of 0.5 shows as 0.15.
		while(async.progress < 1.0f)
		{
			m_sceneTransition.SetProgressValue(async.progress * 0.3f, "Loading scene objects...");
			yield return null;
		}

		m_currentScene = scene;
	    // Called again after the load because the camera found for the transition's layer may now
	    // belong to the new scene.
	    m_sceneTransition.SetCanvasCamera();
		TMonoSingleton<UIManager>.Instance.PopupController.ClearPopups();
        TMonoSingleton<ResourceManager>.Instance.Initialize();
        TMonoSingleton<SoundManager>.Instance.Reset();

        // Unused assets are unloaded and a collection forced after the new scene has loaded, so
        // assets of the old scene can be released.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();

		TMonoSingleton<UIManager>.Instance.InitializeCurrentSceneData();

		// The bar jumps to 0.5, the point where the transition's initialize steps take over the
		// remaining half.
		m_sceneTransition.SetProgressValue(0.5f, "Loading scene objects...");

		if (null != OnSceneLoaded)
			OnSceneLoaded(m_currentScene);

        // sceneDisplayed runs once initialization completes and before the end animation.
        // loadedCallback runs after the transition object is destroyed, and only then is IsLoading
        // cleared.
        m_sceneTransition.StartTransition(nextSceneData.initializeMethods, () =>
        {
            if (null != sceneDisplayed)
            {
                sceneDisplayed();
                sceneDisplayed = null;
            }

			m_sceneTransition.EndAnimation(() =>
			{
				m_sceneTransition.SceneLoaded();
            
				m_sceneTransition.DestroyObject();

				if (null != loadedCallback)
				{
					loadedCallback ();
					loadedCallback = null;
				}

				IsLoading = false;            
			});
        });
    }

    void setSleepMode(SceneType currentScene)
    {
        if (currentScene == SceneType.kGame)
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        else
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

	SceneTransition GetSceneTransition(SceneTransitionAnimationType type)
	{
		// For kBasic the prefab path is SceneTransition/UISceneTransition_kBasic, and the prefab
		// needs a SceneTransition component.
		string resourceName = string.Format("SceneTransition/UISceneTransition_{0}", type.ToString());

		GameObject resObj = Resources.Load<GameObject>(resourceName);

		GameObject instantiatedGO = UnityEngine.GameObject.Instantiate(resObj);

		return instantiatedGO.GetComponent<SceneTransition>();
	}

	AsyncOperation loadLevel(string sceneName)
	{
		return Application.LoadLevelAsync(sceneName);
	}
}
