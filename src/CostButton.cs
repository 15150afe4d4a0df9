using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A purchase button: its name, the currency icon and the price, and what a click does.
/// </summary>
public class CostButton : MonoBehaviour
{
    [SerializeField]
    private Button m_button;
    [SerializeField]
    private Text m_textName;
    [SerializeField]
    private Image m_imageCost;
    [SerializeField]
    private Text m_textCost;

    public void SetName(string name)
    {
        m_textName.text = name;
    }

    public void SetCost(CostType type, double cost)
    {
        m_imageCost.sprite = Resources.Load<Sprite>(string.Format("Icon/icon_cost_{0}", (int)type));
        m_textCost.text = CommonLogic.ConvertScalingNumber(cost, type);
    }

    public void SetButton(Action clicked)
    {
        m_button.onClick.RemoveAllListeners();
        m_button.onClick.AddListener(() => clicked());
    }
}
