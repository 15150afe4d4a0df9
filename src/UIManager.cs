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

    public void SetUI(UIType type, MonoBehaviour ui)
    {
        m_uis[type] = ui;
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
