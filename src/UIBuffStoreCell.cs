/*
 * One buff store row. SetProductInfo fills the icon, name, passive description and level text from
 * a StoreProductInfo and its table row, then shows either a cost button or a max marker. A click
 * forwards the info and the cell to the callback set by SetSelectPurchaseButtonEvent, which the
 * store sets before each fill.
 */
using DSClientData;
using SPAS;
using PelbeLor;
using PelbeLor.Library;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIBuffStoreCell : MonoBehaviour
{
    /// <summary>
    /// Public so the store can parent the purchase effect onto this icon.
    /// </summary>
    public Image m_imageIcon;
    [SerializeField]
    private Text m_textName;
    [SerializeField]
    private Text m_textDescription;
    [SerializeField]
    private Text m_textTip;
    [SerializeField]
    private CostButton m_costButton;
    [SerializeField]
    private Text m_textMax;
    [SerializeField]
    private Image m_imageBackground;

    private StoreProductInfo m_info;
    private StoreProductData m_data;
    private bool m_isPurchaseButtonDisabled;
    private Action<StoreProductInfo, UIBuffStoreCell> m_selectPurchaseButton;

    public void SetSelectPurchaseButtonEvent(Action<StoreProductInfo, UIBuffStoreCell> selectPurchaseButton)
    {
        m_selectPurchaseButton = selectPurchaseButton;
    }

    public void SetProductInfo(StoreProductInfo info, Sprite defaultBackgroundSprite)
    {
        m_imageBackground.sprite = defaultBackgroundSprite;
        m_info = info;
        // The table lookup throws KeyNotFoundException if the product id is missing.
        m_data = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[info.storeProductDataId];

        // The sprite is loaded from Resources under the Icon folder, using the table's icon name.
        m_imageIcon.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", m_data.icon));
        m_textName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_data.name);
        PassiveData passiveData = TMonoSingleton<LogicDataManager>.Instance.PassiveDataStorage.PassiveDataDict[m_data.type_id];
        // The description's placeholders 0, 1 and 2 take the option, condition and time values at
        // the current soldCount.
        m_textDescription.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(passiveData.desc),
            CommonLogic.GetCurrentPassiveOptionValue(passiveData, info.soldCount),
            CommonLogic.GetCurrentPassiveConditionValue(passiveData, info.soldCount),
            CommonLogic.GetCurrentPassiveTimeValue(passiveData, info.soldCount));
        // Shows soldCount over the larger of stock and max_level. For example, soldCount 3, stock
        // 10 and max_level 20 give "Lv.3/20", with the denominator at size 12.
        m_textTip.text = string.Format("Lv.{0}/<size=12>{1}</size>", info.soldCount, Math.Max(m_data.stock, passiveData.max_level));

        // At or above max_level the button is hidden and the max text shown, whatever the stock,
        // so this row can no longer start a purchase.
        if (info.soldCount >= passiveData.max_level)
        {
            m_costButton.gameObject.SetActive(false);
            m_textMax.gameObject.SetActive(true);
        }
        else
        {
            m_textMax.gameObject.SetActive(false);

            // The label shows the gain from the next level: the full value at soldCount 0,
            // otherwise the difference. Example: values 5 at level 1 and 8 at level 2 with
            // soldCount 1 give "+3".
            if (info.soldCount == 0)
                m_costButton.SetName(string.Format("+{0}", CommonLogic.GetCurrentPassiveOptionValue(passiveData, info.soldCount + 1)));
            else
                m_costButton.SetName(string.Format("+{0}", CommonLogic.GetCurrentPassiveOptionValue(passiveData, info.soldCount + 1) - CommonLogic.GetCurrentPassiveOptionValue(passiveData, info.soldCount)));

            m_costButton.SetCost((CostType)m_data.cost_type, m_data.cost_value);
            // The click handler is rebound on every fill, since the row is reused.
            m_costButton.SetButton(OnClickPurchaseButton);
            m_costButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Without a callback a click does nothing.
    /// </summary>
    public void OnClickPurchaseButton()
    {
        if (m_selectPurchaseButton != null)
        {
            m_selectPurchaseButton.Invoke(m_info, this);
        }
    }
}
