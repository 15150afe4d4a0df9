using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Keeps the UIs of the current scene by type, and the popup controller.
/// </summary>
public class UIManager : TMonoSingleton<UIManager>
{
    private Dictionary<UIType, MonoBehaviour> m_uis = new Dictionary<UIType, MonoBehaviour>();
    private PopupController m_popupController = new PopupController();

    public PopupController PopupController
    {
        get { return m_popupController; }
    }

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
        m_uis.Clear();
    }

    /// <summary>
    /// Builds the UIs that the Scene table lists for the current scene, each from its prefab.
    /// </summary>
    public void InitializeCurrentSceneData()
    {
        var sceneData = TMonoSingleton<LogicDataManager>.Instance.SceneDataStorage.SceneDataDict[TMonoSingleton<SceneManager>.Instance.CurrentScene];
        foreach (var ui in sceneData.uiList)
        {
            // Made inactive and kept before it wakes, so its views find it through GetUI.
            var prefab = Resources.Load<GameObject>(ui.Value);
            prefab.SetActive(false);
            var uiObject = Instantiate(prefab);
            m_uis[ui.Key] = uiObject.GetComponent<MonoBehaviour>();
            uiObject.SetActive(true);
        }
    }

    public void DisposeOfCurrentSceneData()
    {
        foreach (var ui in m_uis.Values)
        {
            if (ui != null)
                Destroy(ui.gameObject);
        }
        m_uis.Clear();
    }

    public MonoBehaviour GetUI(UIType type)
    {
        MonoBehaviour ui;
        m_uis.TryGetValue(type, out ui);
        return ui;
    }

    public void SetCurrentScenePopupCanvasToPopupController(Transform popupCanvas)
    {
        m_popupController.SetPopupCanvas(popupCanvas);
    }
}
