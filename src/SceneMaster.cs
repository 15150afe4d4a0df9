using UnityEngine;

/// <summary>
/// The master object of a scene. SceneTransition calls the scene's initialize methods on its
/// object, then SceneLoaded when the transition is over.
/// </summary>
public class SceneMaster : MonoBehaviour
{
    public void SceneLoaded()
    {
    }
}
