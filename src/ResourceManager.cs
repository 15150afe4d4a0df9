using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Each scene's start point for its resources: SceneManager initializes it once the scene is
/// loaded, and it puts the scene's master object, from the prefab named after the scene, in the
/// empty scene. SceneTransition runs the scene's initialize methods on that object.
/// </summary>
public class ResourceManager : TMonoSingleton<ResourceManager>
{
    private const string m_kSceneMasterPath = "SceneMaster/{0}";

    public override void Initialize()
    {
        SceneData sceneData = TMonoSingleton<LogicDataManager>.Instance.SceneDataStorage.SceneDataDict[TMonoSingleton<SceneManager>.Instance.CurrentScene];
        GameObject prefab = Resources.Load<GameObject>(string.Format(m_kSceneMasterPath, sceneData.sceneName));
        if (prefab != null)
        {
            InstantiationHelper.Instantiate(prefab).name = "SceneMaster";
        }
    }

    public override void Destroy()
    {
    }
}
