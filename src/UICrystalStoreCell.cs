/*
 * One crystal store row. It shows the icon, the crystal amount with any bonus, a bonus percentage,
 * the combined total, and a price from IAP metadata or a stored string. A click plays a sound and
 * forwards the row's info to the callback set by SetSelectPurchaseButtonEvent.
 */
using DSClientData;
using Facebook.Unity;
using MyBox;
using SPAS;
using PelbeLor;
using PelbeLor.Library;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICrystalStoreCell : MonoBehaviour
{
    [SerializeField]
    private Image m_imageIcon;
    [SerializeField]
    private Text m_textAmount;
    [SerializeField]
    private Text m_textDescription;
    [SerializeField]
    private Image m_imageBonusBackground;
    [SerializeField]
    private Text m_textBonus;
    [SerializeField]
    private Button m_button;
    [SerializeField]
    private Text m_textButton;
    [SerializeField]
    private Image m_imageBackground;

    private StoreProductInfo m_info;
    private StoreProductData m_data;
    private Action<StoreProductInfo> m_selectPurchaseButton;

    public void SetSelectPurchaseButtonEvent(Action<StoreProductInfo> selectPurchaseButton)
    {
        m_selectPurchaseButton = selectPurchaseButton;
    }

    public void SetProductInfo(StoreProductInfo info, Sprite defaultBackgroundSprite)
    {
        m_imageBackground.sprite = defaultBackgroundSprite;

        m_info = info;
        // The lookup throws KeyNotFoundException if the product id is missing from the table.
        m_data = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[info.storeProductDataId];

        m_imageIcon.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", m_data.icon));

        // The bonus layout depends on count being above 0, which also keeps the percentage below
        // from dividing by zero. Example: count 100 and bonus_count 20 give "+20%". A bonus of 0
        // still shows "+0%".
        if (m_data.count > 0)
        {
            m_textDescription.text = string.Format("{0} {1}<color=#AA901CFF> + {2}</color>", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("currency_crystal"), m_data.count, m_data.bonus_count);
            m_imageBonusBackground.enabled = true;
            m_textBonus.text = string.Format("+{0}%", ((float)m_data.bonus_count / (float)m_data.count * 100).ToString("n0"));
        }
        else
        {
            m_textDescription.text = string.Format("{0} {1}", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("currency_crystal"), m_data.count);
            m_imageBonusBackground.enabled = false;
            m_textBonus.text = string.Empty;
        }

        // Shows count and bonus combined, for example 120 for 100 + 20, formatted by
        // ConvertScalingNumber as crystals.
        m_textAmount.text = CommonLogic.ConvertScalingNumber(m_data.bonus_count + m_data.count, CostType.kCrystal);

        // cost_value is the IAP table key, the same row the store's purchase uses.
        var iapData = TMonoSingleton<LogicDataManager>.Instance.StoreIAPDataStorage.StoreIAPDataDict[m_data.cost_value];
        var productID = iapData.GetProductID();
        var metaData = TMonoSingleton<IAPManager>.Instance.GetMetaData(productID);
        // Without store metadata the price comes from LoadPriceString. With metadata the localized
        // price is shown and passed to SavePriceString under the same product id.
        if (metaData == null)
        {
            m_textButton.text = TMonoSingleton<IAPManager>.Instance.LoadPriceString(productID, iapData);
        }
        else
        {
            m_textButton.text = metaData.localizedPriceString;
            TMonoSingleton<IAPManager>.Instance.SavePriceString(productID, metaData.localizedPriceString);
        }
    }

    /// <summary>
    /// The sound plays even when no callback is set.
    /// </summary>
    public void OnClickPurchaseButton()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));
        if (m_selectPurchaseButton != null)
        {
            m_selectPurchaseButton.Invoke(m_info);
        }
    }
}
