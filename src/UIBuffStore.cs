/*
 * Loads the saved buff store state, reconciles it with the product table for store id 3, shows one
 * recycled scroll row per product, and sells products for in-game currency by granting or
 * levelling passives. Initialize reconciles the state and hooks updateCell into the scroll rect.
 * Each cell calls back into selectPurchaseButton, which reconciles again, checks stock and, for
 * crystal costs, waits for confirmation before purchase runs. purchase spends the cost, changes
 * the passives, records the sale, saves and redraws the list. m_storeInfo is the state shared by
 * all of these, and the class is the IPassiveOwner of the passives it creates.
 */
using DSClientData;
using Facebook.Unity;
using SPAS;
using PelbeLor;
using PelbeLor.Library;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIBuffStore : MonoBehaviour, IPassiveOwner
{
    [SerializeField]
    private LoopVerticalScrollRect m_scrollRect;
    [SerializeField]
    private Sprite m_spriteFirstCellBackground;
    [SerializeField]
    private Sprite m_spriteSecondCellBackground;

    /// <summary>
    /// Per-product sold counts and last purchase times. It is null until Initialize runs. Cells
    /// keep references to entries of its products list, so purchase updates the same objects the
    /// rows display.
    /// </summary>
    private BuffStoreInfo m_storeInfo;

    /// <summary>
    /// Left empty, so passives owned by this store get no start-time action from this class.
    /// </summary>
    public void StartPassive(Passive passive)
    {
    }

    public PassiveOwnerType GetOwnerType()
    {
        return PassiveOwnerType.kBuffStore;
    }

    public ulong GetOwnerId()
    {
        return 1;
    }

    public bool EnableOwner()
    {
        return true;
    }

    public void Initialize()
    {
        // Reconciling before the count is read below means expired limits are reset and ended
        // products are dropped before any row is built.
        m_storeInfo = updateStoreInfo(ClientSaveData.LoadBuffStoreInfo());

        // The scroll rect reuses cell objects and calls updateCell with a cell and a product
        // index. totalCount must equal products.Count, or updateCell would index past the end of
        // the list.
        m_scrollRect.SetUpdateCellEvent(updateCell);
        m_scrollRect.prefabName = "BuffStore Cell";
        m_scrollRect.totalCount = m_storeInfo.products.Count;

        // With no products the list is hidden instead of refilled.
        if (m_scrollRect.totalCount > 0)
        {
            m_scrollRect.gameObject.SetActive(true);
            m_scrollRect.RefillCells(0);
        }
        else
        {
            m_scrollRect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds every open product of store 3 as a new entry with soldCount 0, resets counts whose last
    /// purchase is older than the current daily or monthly reset, removes stale entries and saves
    /// the result. It changes and returns the object passed in, or a new one when given null.
    /// Example: a daily product with soldCount 2, last bought before TodayResetTime, comes back
    /// with soldCount 0.
    /// </summary>
    private BuffStoreInfo updateStoreInfo(BuffStoreInfo beforeStoreInfo)
    {
        if (beforeStoreInfo == null)
        {
            beforeStoreInfo = new BuffStoreInfo();
        }

        int storeType = 3;

        var storeData = TMonoSingleton<LogicDataManager>.Instance.StoreDataStorage.StoreDataDict[storeType];
        foreach (var aData in TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
            // Only rows of this store with open == 1 are added or reset. Closed rows are left to
            // the removal step below.
            if (aData.Value.store_id == storeType && aData.Value.open == 1)
            {
                var storeProductData = beforeStoreInfo.products.Find(x => x.storeProductDataId == aData.Key);
                if (storeProductData == null)
                {
                    storeProductData = new StoreProductInfo();
                    storeProductData.soldCount = 0;
                    storeProductData.storeProductDataId = aData.Key;
                    beforeStoreInfo.products.Add(storeProductData);
                }
                else
                {
                    // Stock types other than daily and monthly keep their count across resets.
                    var stockType = (StockType)aData.Value.stock_type;
                    switch (stockType)
                    {
                        case StockType.kDaily:
                            if (storeProductData.lastPurchaseTime < TMonoSingleton<ClientTimeManager>.Instance.TodayResetTime)
                                storeProductData.soldCount = 0;
                            break;
                        case StockType.kMonthly:
                            if (storeProductData.lastPurchaseTime < TMonoSingleton<ClientTimeManager>.Instance.CurrentMonthResetTime)
                                storeProductData.soldCount = 0;
                            break;
                    }
                }
            }
        }

        // Read once, so every entry is judged against the same instant.
        DateTime utcNow = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
        // An entry is removed when its product id is missing from the table, its end_time has
        // passed, it now belongs to another store, or open is 0.
        beforeStoreInfo.products.RemoveAll(x =>
        {
            StoreProductData data;
            if (TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict.TryGetValue(x.storeProductDataId, out data))
            {
                return data.end_time < utcNow || data.store_id != storeType || data.open == 0;
            }
            return true;
        });

        // Saved on every call, so a reset or removal is kept even when no purchase follows.
        ClientSaveData.SaveBuffStoreInfo(beforeStoreInfo);
        return beforeStoreInfo;
    }

    /// <summary>
    /// Called after a purchase so the visible rows redraw through updateCell with the new
    /// soldCount.
    /// </summary>
    public void RefreshScrollView()
    {
        m_scrollRect.totalCount = m_storeInfo.products.Count;
        m_scrollRect.RefreshCells();
    }

    private void updateCell(GameObject cellObject, int index)
    {
        var cell = cellObject.GetComponent<UIBuffStoreCell>();
        // The callback is set again on every fill because a cell object is reused for different
        // indices. Even indices get the first background sprite and odd ones the second.
        cell.SetSelectPurchaseButtonEvent(selectPurchaseButton);
        cell.SetProductInfo(m_storeInfo.products[index], index % 2 == 0 ? m_spriteFirstCellBackground : m_spriteSecondCellBackground);
    }

    private void selectPurchaseButton(StoreProductInfo info, UIBuffStoreCell cell)
    {
        // Reconciling first applies any reset that passed while the store was open. info stays the
        // same object unless its product was removed.
        m_storeInfo = updateStoreInfo(m_storeInfo);

        var storeProductData = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[info.storeProductDataId];
        // A stock of 0 means there is no limit. Otherwise a soldCount at or above stock shows an
        // alert and stops. For example, stock 5 with soldCount 5 is blocked.
        if (storeProductData.stock != 0 &&
                info.soldCount >= storeProductData.stock)
        {
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_cannotpurchasemore"));
            return;
        }

        var costType = (CostType)storeProductData.cost_type;
        double cost = storeProductData.cost_value;

        // Crystal costs need the OK button in a sell popup, and any other button does nothing.
        // Other cost types are bought at once.
        if (costType == CostType.kCrystal)
        {
            var popupDelegate = new PopupViewDelegate();
            popupDelegate.ButtonClicked += (index) =>
            {
                if (index == (int)PopupButtonType.kOk)
                    purchase(costType, cost, info, storeProductData, cell);
            };

            TMonoSingleton<UIManager>.Instance.PopupController.DisplaySellPopup(
                 TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_gem_use")
                , TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_upgradestorebuff")
                , false, CostType.kGold, 0, true, costType, cost, popupDelegate);
        }
        else
        {
            purchase(costType, cost, info, storeProductData, cell);
        }
    }

    private void purchase(CostType costType, double cost, StoreProductInfo info, StoreProductData data, UIBuffStoreCell cell)
    {
        // Nothing changes unless the cost is affordable. Then the cost is deducted, an analytics
        // event is logged, and a ConsumeCostData with the negated cost and the product id is
        // passed to ChangeCost.
        if (TMonoSingleton<UserManager>.Instance.IsEnoughCost(costType, cost))
        {
            var passives = TMonoSingleton<UserManager>.Instance.userPlayer.userPassive.GetPassives(PassiveOwnerType.kBuffStore);
            TMonoSingleton<UserManager>.Instance.AddCost(costType, -cost);
            DSGoogleAnalyticsV4Support.LogEvent(DSGoogleAnalyticsV4Support.GetConsumeCostCategory(costType), AnalyticsAction.Purchase_StoreBuff, data != null ? data.type_id.ToString() : string.Empty, cost);

            ConsumeCostData param;
            param = new ConsumeCostData();
            param.type = costType;
            param.cost = -cost;
            param.description = "버프상점 구매";
            param.option = info != null ? info.storeProductDataId.ToString() : string.Empty;
            TMonoSingleton<UserManager>.Instance.ChangeCost(param);

            // An existing passive with the product's type_id is levelled by data.count. Otherwise
            // a new one is created with soldCount + count, the value soldCount reaches just below,
            // and this store as its owner.
            var passive = passives.Find(x => x.id == data.type_id);
            if (passive == null)
            {
                passive = new Passive(data.type_id, info.soldCount + data.count, this);
                TMonoSingleton<UserManager>.Instance.userPlayer.userPassive.AddPassive(passive);
            }
            else
            {
                TMonoSingleton<UserManager>.Instance.userPlayer.userPassive.LevelUpPassive(passive, data.count);
            }

            // soldCount grows by data.count rather than by one, so stock and max_level are
            // compared against total units. lastPurchaseTime drives the daily and monthly resets.
            info.soldCount += data.count;
            info.lastPurchaseTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
            // info is an entry of m_storeInfo, so saving the whole store keeps this sale.
            ClientSaveData.SaveBuffStoreInfo(m_storeInfo);

            TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.feverSet));

            EffectFunc effect = TMonoSingleton<EffectManager>.Instance.GetEffect(EffectType.LvUp_effect);

            // The level-up effect is parented to the buying cell's icon, at its local origin.
            effect.transform.SetParent(cell.m_imageIcon.transform);
            effect.transform.localPosition = Vector3.zero;
            effect.Play();

            RefreshScrollView();
        }
        else
        {
            // On a shortfall, crystals get their own popup and other currencies get a tooltip. No
            // state is changed.
            if (costType == CostType.kCrystal)
            {
                TMonoSingleton<UIManager>.Instance.PopupController.DisplayNotEnoughCrystalPopup();
            }
            else
            {
                TooltipTextComponent.PlayCostNotEnoughMessage(costType);
            }
        }
    }

    /// <summary>
    /// Rebuilds one passive per stored product, passing soldCount and this store, and returns early
    /// before Initialize. Entries with soldCount 0 are added too.
    /// </summary>
    public void AddPassives()
    {
        if (m_storeInfo == null) return;

        for (int i = 0; i < m_storeInfo.products.Count; ++i)
        {
            var storeProductData = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[m_storeInfo.products[i].storeProductDataId];
            TMonoSingleton<UserManager>.Instance.userPlayer.userPassive.AddPassive(new Passive(storeProductData.type_id, m_storeInfo.products[i].soldCount, this));
        }
    }
}
