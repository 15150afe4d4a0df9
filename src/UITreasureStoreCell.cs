/*
 * Fills one store row with either a purchasable product or a summon entry, and reports clicks
 * through a single callback. The owner calls SetSelectedEvent, then SetProduct or SetSummon.
 * Select sends the product id or the summon id, depending on which setter ran last. For free
 * summons, Update redraws a countdown each frame from the StoreSummonInfo object it was handed,
 * and enables the free button once that time is reached.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PelbeLor.Library;

public class UITreasureStoreCell : MonoBehaviour
{
    [SerializeField]
    private Image m_imageBackground;
    [SerializeField]
    private Image m_treasureIcon;
    [SerializeField]
    private CostButton m_button;
    [SerializeField]
    private Button m_freeButton;
    [SerializeField]
    private Text m_textFreeButton;
    [SerializeField]
    private Text m_textName;
    [SerializeField]
    private Text m_textLevel;
    [SerializeField]
    private Text m_textDescription;

    /// <summary>
    /// Receives either a product id or a summon id, depending on isProduct; while it is null,
    /// Select does nothing.
    /// </summary>
    private Action<int> m_selected;

    private int m_productId;
    private int m_summonId;

    /// <summary>
    /// Kept by reference, so Update reads enableGachaTime from the same object the caller holds,
    /// and later changes to that object show up in the countdown.
    /// </summary>
    private DSClientData.StoreSummonInfo m_summonInfo;
    private bool isProduct;
    private bool m_shouldUpdatingFreeTimer;

    public void SetSelectedEvent(Action<int> selected)
    {
        m_selected = selected;
    }

    public void SetProduct(int productId, Sprite defaultCellBackground)
    {
        m_productId = productId;
        // A cell can be set again for a different row; clearing the flag stops Update from running
        // a summon countdown on a product row.
        m_shouldUpdatingFreeTimer = false;
        isProduct = true;
        m_imageBackground.sprite = defaultCellBackground;
        StoreProductData data = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[productId];

        // Name, description, icon, button callback and price are filled only when the product type
        // is kTreasure; for any other type they keep their earlier values, yet the cost button is
        // still shown below.
        CostType costType = (CostType)data.type;
        if(costType == CostType.kTreasure)
        {
            TreasureData treasureData = TMonoSingleton<LogicDataManager>.Instance.TreasureDataStorage.TreasureDataDict[data.type_id];
            PassiveData passiveData = TMonoSingleton<LogicDataManager>.Instance.PassiveDataStorage.PassiveDataDict[treasureData.passive];
            // The passive text template is filled with the option, condition and time values
            // computed at level 1, which matches the fixed "Lv.1" label that setDescription
            // writes.
            string description = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(passiveData.desc),
                    CommonLogic.GetCurrentPassiveOptionValue(passiveData, 1),
                    CommonLogic.GetCurrentPassiveConditionValue(passiveData, 1),
                    CommonLogic.GetCurrentPassiveTimeValue(passiveData, 1));

            setDescription(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(treasureData.name), description);
            setIcon(treasureData.icon);

            m_button.SetButton(Select);

            // The percentage discount is applied first, then the flat discount; for example,
            // cost_value 100, rate 10 and flat 5 give 100 - 10 - 5 = 85.
            double currentPrice = data.cost_value - data.cost_value * TMonoSingleton<UserManager>.Instance.userPlayer.adjustPurchaseTreasureConsumptionRateValue * 0.01 - TMonoSingleton<UserManager>.Instance.userPlayer.adjustPurchaseTreasureConsumptionValue;
            m_button.SetCost((CostType)data.cost_type, currentPrice);
        }

        m_freeButton.gameObject.SetActive(false);
        m_button.gameObject.SetActive(true);
    }

    private void Update()
    {
        if(m_shouldUpdatingFreeTimer)
        {
            TimeSpan remainTime = m_summonInfo.enableGachaTime - TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
            m_textFreeButton.text = string.Format("{0}\n({1:00}:{2:00}:{3:00})", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui_button_freegacha"), 
                remainTime.Hours, remainTime.Minutes, remainTime.Seconds);

            // Until the cooldown passes, the flag stays set and the following line keeps the free
            // button disabled; once the time is reached, the label drops the countdown and the
            // button becomes clickable.
            if(remainTime.TotalSeconds <= 0)
            {
                m_shouldUpdatingFreeTimer = false;
                m_textFreeButton.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui_button_freegacha");
            }

            m_freeButton.interactable = !m_shouldUpdatingFreeTimer;
        }
    }

    public void SetSummon(int summonId, DSClientData.StoreSummonInfo summonInfo, Sprite defaultCellBackground)
    {
        m_shouldUpdatingFreeTimer = false;
        isProduct = false;
        m_imageBackground.sprite = defaultCellBackground;

        m_summonId = summonId;
        m_summonInfo = summonInfo;
        StoreSummonData storeSummonData = TMonoSingleton<LogicDataManager>.Instance.StoreSummonDataStorage.StoreSummonDataDict[summonId];
        RandomTableData randomData = TMonoSingleton<LogicDataManager>.Instance.RandomTableDataStorage.RandomTableDataDict[storeSummonData.product];

        setIcon(storeSummonData.icon);
        setDescription(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(storeSummonData.name), 
            TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(storeSummonData.desc));

        if(storeSummonData.bonus_product != 0)
        {
            RandomTableData bonusRandomData = TMonoSingleton<LogicDataManager>.Instance.RandomTableDataStorage.RandomTableDataDict[storeSummonData.bonus_product];
        }

        if(storeSummonData.free_able == 1)
        {
            // The timer runs only while the cooldown is still ahead of now. If it is already over,
            // Update never touches the free button, so it is enabled here.
            m_shouldUpdatingFreeTimer = summonInfo.enableGachaTime > TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
            m_freeButton.interactable = !m_shouldUpdatingFreeTimer;
            m_button.gameObject.SetActive(false);
            m_freeButton.gameObject.SetActive(true);
        }
        else
        {
            // Paid summons show the raw cost_value, with none of the player discounts that product
            // prices get.
            m_button.SetButton(Select);
            m_button.SetCost((CostType)storeSummonData.cost_type, storeSummonData.cost_value);
            
            m_button.gameObject.SetActive(true);
            m_freeButton.gameObject.SetActive(false);
        }
    }

    private void setIcon(string iconName)
    {
		// Looks the sprite up under the "Icon/" folder of Resources by name.
		m_treasureIcon.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", iconName));
    }

    private void setDescription(string name, string description)
    {
        m_textName.text = name;
        m_textDescription.text = description;

        // The level label is always set to "Lv.1", whatever is being shown.
        m_textLevel.text = "Lv.1";
    }

    public void Select()
    {
        // The id passed follows the last setter: m_productId after SetProduct, m_summonId after
        // SetSummon.
        if(m_selected != null)
        {
            if(isProduct)
            {
                m_selected.Invoke(m_productId);
            }
            else
            {
                m_selected.Invoke(m_summonId);
            }
        }
    }
}
