/*
 * Renders one row of a store list. SetProductInfo looks up the product table row for a sales
 * record and fills the background, icon, name, reward text, purchase-limit tip, button label and
 * cost. For passive rewards with an expiry it starts a countdown coroutine. A click goes back to
 * the owner through the callback set by SetSelectPurchaseButtonEvent, carrying the stored record,
 * and the cell makes no purchase decision itself. Rows are reused by the scroll view, so
 * SetProductInfo is called again for each product a cell comes to show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;

public class UIItemStoreCell : MonoBehaviour
{
    [SerializeField]
    private Image m_imageIcon = null;

    [SerializeField]
    private Image m_imageReward = null;

    /// <summary>
    /// Indexed by reward type minus one, so type 1 uses element 0. Types above the list count fall
    /// to the later branches.
    /// </summary>
    [SerializeField]
    private List<Sprite> m_spriteCostType = null;

    [SerializeField]
    private Text m_textName = null;

    [SerializeField]
    private Text m_textDescription = null;

    [SerializeField]
    private Text m_textTip = null;

    [SerializeField]
    private CostButton m_costButton = null;

    [SerializeField]
    private Image m_imageBackground = null;

    [SerializeField]
    private GameObject m_objectTimer = null;

    [SerializeField]
    private Text m_textTimer = null;

    /// <summary>
    /// The record passed to SetProductInfo. It is handed back unchanged on click, so the owner can
    /// update it in place.
    /// </summary>
    private DSClientData.StoreProductInfo m_info = null;

    private StoreProductData m_data = null;

    private bool m_isPurchaseButtonDisabled = false;

    /// <summary>
    /// Stays null until SetSelectPurchaseButtonEvent is called, and clicks are ignored while it is
    /// null.
    /// </summary>
    private Action<DSClientData.StoreProductInfo> m_selectPurchaseButton = null;

    public void SetSelectPurchaseButtonEvent(Action<DSClientData.StoreProductInfo> selectPurchaseButton)
    {
        m_selectPurchaseButton = selectPurchaseButton;
    }

    /// <summary>
    /// Call SetSelectPurchaseButtonEvent before or alongside this so the button has a target. The
    /// product id must exist in the product table, because the lookup uses the dictionary indexer.
    /// </summary>
    public void SetProductInfo(DSClientData.StoreProductInfo info, Sprite defaultBackgroundSprite)
    {
        m_imageBackground.sprite = defaultBackgroundSprite;

        m_info = info;
        m_data = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[info.storeProductDataId];

        // Icons are loaded from Resources under the path Icon/<icon>.
        m_imageIcon.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", m_data.icon));

        m_textName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_data.name);

        // Gold uses the same level-scaled formula as the store's purchase step, so the label
        // matches what is granted. Example: count 100, value 110, level 3 shows +121.
        if (m_data.type == (int)CostType.kGold)
        {
            CommonLogic.EnableSprite(m_imageReward, m_spriteCostType[m_data.type - 1], false);
            m_imageReward.rectTransform.sizeDelta = new Vector2(30.0f, 30.0f);

            int level = TMonoSingleton<DungeonManager>.Instance.GetNormalDungeon().Level; 
            double cumulative = TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.store_ads_gold_value * 0.01;
            double increaseValue = level > 1 ? m_data.count * (Math.Pow(cumulative, level - 1)) : m_data.count;

            m_textDescription.text = string.Format("+{0}", CommonLogic.ConvertScalingNumber(increaseValue, (CostType)m_data.type));

            m_textTimer.text = string.Empty;
            m_objectTimer.SetActive(false);
        }
        else if (m_data.type <= m_spriteCostType.Count)
        {
            // Other reward types that have a sprite show it with the raw count.
            CommonLogic.EnableSprite(m_imageReward, m_spriteCostType[m_data.type - 1], false);
            m_imageReward.rectTransform.sizeDelta = new Vector2(30.0f, 30.0f);
            m_textDescription.text = string.Format("+{0}", CommonLogic.ConvertScalingNumber(m_data.count, (CostType)m_data.type));

            m_textTimer.text = string.Empty;
            m_objectTimer.SetActive(false);
        }
        else if (m_data.type == (int)StoreItemType.kPassiveSkill)
        {
            //게임속도는 이미지 없어서 unity 오류 나서 안보이게 처리
            CommonLogic.DisableSprite(m_imageReward);
            m_imageReward.rectTransform.sizeDelta = Vector2.zero;

            // Passive rewards show the passive's description text instead of a count.
            PassiveData passiveData = TMonoSingleton<LogicDataManager>.Instance.PassiveDataStorage.PassiveDataDict[m_data.type_id];

            m_textDescription.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(passiveData.desc);

            DSClientData.RewardPassiveInfo rewardInfo = TMonoSingleton<UserManager>.Instance.rewardPassiveInfoList.rewardPassiveInfoList.Find(x => x.passiveId == m_data.type_id);

            // Stops any countdown left from an earlier product this reused cell showed before
            // maybe starting a new one. The by-name form is needed because the coroutine is
            // started by name.
            StopCoroutine("timer");

            if (null != rewardInfo && rewardInfo.useExpiredTime)
            {
                // Only a passive the player owns with useExpiredTime set gets a countdown,
                // counting to its expiredTime.
                StartCoroutine("timer", rewardInfo.expiredTime);
            }
            else
            {
                m_textTimer.text = string.Empty;
                m_objectTimer.SetActive(false);
            }
        }
        else if (m_data.type == 13)
        {
            //웨이브 건너뛰기는 이미지 없어서 unity 오류 나서 안보이게 처리
            CommonLogic.DisableSprite(m_imageReward);
            // Shown like the passive rows with no icon, but with a scaled count as text.
            m_imageReward.rectTransform.sizeDelta = Vector2.zero;

            m_textDescription.text = string.Format("+{0}", CommonLogic.ConvertScalingNumber(m_data.count, (CostType)m_data.type));

            m_textTimer.text = string.Empty;
            m_objectTimer.SetActive(false);
        }

        //재고 유형에 따라 구매 제한 정보 표시
        switch ((StockType)m_data.stock_type)
        {
            // No stock limit, so the tip is blank and the button shows the plain purchase label.
            case StockType.kNone:
                {
                    m_textTip.text = string.Empty;
                    m_costButton.SetName(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui_button_purchase"));
                }
                break;
            case StockType.kDaily:
                {
                    m_textTip.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui_productpurchaselimit_daily");
                    // Limited stock shows sold over stock on the button, for example "(2/5)", with
                    // a daily or monthly tip.
                    m_costButton.SetName(string.Format("{0}({1}/{2})", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui_button_purchase"), info.soldCount, m_data.stock));
                }
                break;
            case StockType.kMonthly:
                {
                    m_textTip.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui_productpurchaselimit_monthly");
                    m_costButton.SetName(string.Format("{0}({1}/{2})", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui_button_purchase"), info.soldCount, m_data.stock));
                }
                break;
        }

        // Cost and click handler are set again on every fill, so a reused cell never keeps the
        // previous product's price.
        m_costButton.SetCost((CostType)m_data.cost_type, m_data.cost_value);
        m_costButton.SetButton(OnClickPurchaseButton);
    }

    /// <summary>
    /// Updates the countdown every frame until the expiry passes, then hides the timer. Whole days
    /// count in the hours, so 1 day 2 hours shows as 26:00:00.
    /// </summary>
    private IEnumerator timer(DateTime expiredTime)
    {
        // Remaining time is taken once before the loop. If the expiry has already passed, the loop
        // is skipped and the timer is hidden at once.
        var remainingEnableTime = expiredTime - TMonoSingleton<ClientTimeManager>.Instance.UtcTime;

        m_objectTimer.SetActive(true);

        while (remainingEnableTime.TotalSeconds > 0.0d)
        {
            m_textTimer.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remainingEnableTime.TotalHours, remainingEnableTime.Minutes, remainingEnableTime.Seconds);

            remainingEnableTime = expiredTime - TMonoSingleton<ClientTimeManager>.Instance.UtcTime;

            // Waits one frame before recomputing, so the label updates every frame.
            yield return null;
        }

        m_textTimer.text = string.Empty;
        m_objectTimer.SetActive(false);
    }

    /// <summary>
    /// Forwards the stored record to the owner's handler, or does nothing if no handler was set.
    /// </summary>
    public void OnClickPurchaseButton()
    {
        if (null != m_selectPurchaseButton)
        {
            m_selectPurchaseButton(m_info);
        }
    }
}
