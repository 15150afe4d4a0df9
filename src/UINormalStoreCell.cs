/*
 * Draws one store product row from its table entry and the user's product info, and hands the info
 * to a handler set beforehand when the purchase button is clicked. SetProductInfo builds the
 * description from a passive's text or from the reward amount, picks the purchase-limit tip from
 * the stock type, and labels the cost button with the sold count when the product has a stock
 * limit.
 */
using System;
using DSClientData;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the normal store: the product's reward, its purchase limit and its price.
/// </summary>
public class UINormalStoreCell : MonoBehaviour
{
    [SerializeField]
    private Image m_imageBackground;
    [SerializeField]
    private Image m_imageIcon;
    [SerializeField]
    private Text m_textName;
    [SerializeField]
    private Text m_textDescription;
    [SerializeField]
    private Text m_textTip;
    [SerializeField]
    private CostButton m_costButton;

    private StoreProductInfo m_info;
    private Action<StoreProductInfo> m_selectPurchaseButton;

    public void SetSelectPurchaseButtonEvent(Action<StoreProductInfo> selectPurchaseButton)
    {
        m_selectPurchaseButton = selectPurchaseButton;
    }

    public void SetProductInfo(StoreProductInfo info, Sprite defaultBackgroundSprite)
    {
        var strings = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage;
        StoreProductData data = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[info.storeProductDataId];
        m_info = info;

        m_imageBackground.sprite = defaultBackgroundSprite;
        m_imageIcon.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", data.icon));
        m_textName.text = strings.GetString(data.name);

        if (data.type == (int)CostType.kPassive)
        {
            m_textDescription.text = strings.GetString(TMonoSingleton<LogicDataManager>.Instance.PassiveDataStorage.PassiveDataDict[data.type_id].desc);
        }
        else
        {
            // Gold grows with the normal dungeon's level as the store gives it.
            double count = data.count;
            int level = TMonoSingleton<DungeonManager>.Instance.GetNormalDungeon().Level;
            if (data.type == (int)CostType.kGold && level > 1)
                count *= Math.Pow(TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.store_ads_gold_value * 0.01, level - 1);
            m_textDescription.text = string.Format("+{0}", CommonLogic.ConvertScalingNumber(count, (CostType)data.type));
        }

        switch ((StockType)data.stock_type)
        {
            case StockType.kDaily:
                m_textTip.text = strings.GetString("ui_productpurchaselimit_daily");
                break;
            case StockType.kMonthly:
                m_textTip.text = strings.GetString("ui_productpurchaselimit_monthly");
                break;
            default:
                m_textTip.text = string.Empty;
                break;
        }
        // A stock of 0 shows only the purchase label; otherwise 2 sold of a stock of 5 reads as
        // the label followed by (2/5).
        m_costButton.SetName(data.stock == 0 ? strings.GetString("ui_button_purchase") : string.Format("{0}({1}/{2})", strings.GetString("ui_button_purchase"), info.soldCount, data.stock));
        m_costButton.SetCost((CostType)data.cost_type, data.cost_value);
        m_costButton.SetButton(OnClickPurchaseButton);
    }

    public void OnClickPurchaseButton()
    {
        // Does nothing until SetSelectPurchaseButtonEvent has given a handler.
        if (m_selectPurchaseButton != null)
            m_selectPurchaseButton(m_info);
    }
}
