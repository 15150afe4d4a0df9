/*
 * Shows the item-store products in a recycling vertical scroll view and runs a purchase when a
 * cell's button is pressed. Initialize loads the saved per-product sales record, reconciles it
 * with the product table through updateStoreInfo, saves it, and sizes the scroll view to it. The
 * scroll view calls updateCell for each visible row, which hands the row its record and wires its
 * button back to selectPurchaseButton. That method re-reconciles, checks the stock limit and any
 * already-held passive, then goes through checkPurchaseCrystal to purchase, which pays, grants the
 * reward, bumps the record, saves and refreshes the cells. m_storeInfo is the state they share,
 * and a list index in it equals a cell index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using PelbeLor.Library;

public class UIItemStore : MonoBehaviour
{
    [SerializeField]
    private LoopVerticalScrollRect m_scrollRect = null;

    [SerializeField]
    private Sprite m_spriteFirstCellBackground = null;

    [SerializeField]
    private Sprite m_spriteSecondCellBackground = null;

    /// <summary>
    /// Sales record for this store. Its products list order is the cell order, so updateCell
    /// indexes it directly. It stays null until Initialize runs, so RefreshScrollView and purchases
    /// depend on Initialize having been called first.
    /// </summary>
    private DSClientData.ItemStoreInfo m_storeInfo = null;

    public void Initialize()
    {
        // The loaded record passes through updateStoreInfo before use, so the list is already
        // reconciled and saved by the time the view is sized from it.
        m_storeInfo = updateStoreInfo(ClientSaveData.LoadItemStoreInfo());

        // The fill callback is set before RefillCells so that every cell created by the refill
        // gets filled.
        m_scrollRect.SetUpdateCellEvent(updateCell);
        m_scrollRect.prefabName = "ItemStore Cell";
        m_scrollRect.totalCount = m_storeInfo.products.Count;

        // An empty product list hides the whole scroll view instead of refilling zero cells.
        if (m_scrollRect.totalCount > 0)
        {
            m_scrollRect.gameObject.SetActive(true);
            m_scrollRect.RefillCells();
        }
        else
        {
            m_scrollRect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mutates and returns the given record, or a new one when null, and saves it on every call.
    /// New open products are appended with soldCount 0. Known daily or monthly products get their
    /// count cleared once their reset point has passed. Example: daily product, last bought
    /// yesterday before TodayResetTime, soldCount 3 becomes 0.
    /// </summary>
    private DSClientData.ItemStoreInfo updateStoreInfo(DSClientData.ItemStoreInfo beforeStoreInfo)
    {
        if (null == beforeStoreInfo)
        {
            beforeStoreInfo = new DSClientData.ItemStoreInfo();
        }

        //아이템 상점 고정, Api데이터로 구분이전 코딩
        int storeType = (int)StoreType.kItem;
        StoreData storeData = TMonoSingleton<LogicDataManager>.Instance.StoreDataStorage.StoreDataDict[storeType];

        //새로 추가된 상품 체크
        foreach (var aData in TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
            // Only products of this store with open == 1 are added or reset here. Everything else
            // is left for the removal pass below.
            if (aData.Value.store_id == storeType && aData.Value.open == 1)
            {
                // Records are matched to table rows by the table key. A product with no record yet
                // is new to this player.
                DSClientData.StoreProductInfo productInfo = beforeStoreInfo.products.Find(x => x.storeProductDataId == aData.Key);
                if (null == productInfo)
                {
                    productInfo = new DSClientData.StoreProductInfo();
                    productInfo.soldCount = 0;
                    productInfo.storeProductDataId = aData.Key;
                    beforeStoreInfo.products.Add(productInfo);
                }
                else
                {
                    //상품판매정보가 있을 경우
                    switch((StockType)aData.Value.stock_type)
                    {
                        case StockType.kDaily:
                            // A count is cleared only when the last purchase predates the current
                            // reset point. Stock types other than daily and monthly keep their
                            // count.
                            if (productInfo.lastPurchaseTime < TMonoSingleton<ClientTimeManager>.Instance.TodayResetTime)
                            {
                                productInfo.soldCount = 0;
                            }
                            break;
                        case StockType.kMonthly:
                            if(productInfo.lastPurchaseTime < TMonoSingleton<ClientTimeManager>.Instance.CurrentMonthResetTime)
                            {
                                productInfo.soldCount = 0;
                            }
                            break;
                    }
                }
            }
        }

        //상품판매기간 벗어났을 경우 혹은 오픈상태(open)가 0일 경우 지우기
        DateTime currentTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
        // Drops records whose product is missing from the table, past end_time, moved to another
        // store or closed. The loop above does not check end_time, so an open product that has
        // already expired is added there and removed again here, and it never reaches the list.
        beforeStoreInfo.products.RemoveAll(x =>
        {
            StoreProductData storeProductData;
            if (TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict.TryGetValue(x.storeProductDataId, out storeProductData))
            {
                return storeProductData.end_time < currentTime || storeProductData.store_id != storeType || storeProductData.open == 0;
            }
            return true;
        });

        // The reconciled record is saved at once, so resets and removals persist even if no
        // purchase follows.
        ClientSaveData.SaveItemStoreInfo(beforeStoreInfo);

        return beforeStoreInfo;
    }

    /// <summary>
    /// Re-reads the count from the current list, and RefreshCells refills the visible cells, so a
    /// changed soldCount shows up on the buttons.
    /// </summary>
    public void RefreshScrollView()
    {
        m_scrollRect.totalCount = m_storeInfo.products.Count;
        m_scrollRect.RefreshCells();
    }

    private void updateCell(GameObject cellObject, int index)
    {
        UIItemStoreCell uiCell = cellObject.GetComponent<UIItemStoreCell>();
        uiCell.SetSelectPurchaseButtonEvent(selectPurchaseButton);
        // Rows alternate backgrounds by index parity. Index 0 uses the first sprite, 1 the second,
        // and 2 the first again.
        uiCell.SetProductInfo(m_storeInfo.products[index], index % 2 == 0 ? m_spriteFirstCellBackground : m_spriteSecondCellBackground);
    }

    /// <summary>
    /// Entry point from a cell's purchase button. info is the record object the cell was given.
    /// </summary>
    private void selectPurchaseButton(DSClientData.StoreProductInfo info)
    {
        // Reconciles again first, so a daily or monthly reset that passed while the store stayed
        // open clears the count before the limit check. Existing records are reset in place, so
        // the info the cell holds is the same object when it is still listed.
        m_storeInfo = updateStoreInfo(m_storeInfo);

        StoreProductData data = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[info.storeProductDataId];

        // A stock of 0 means no limit. Otherwise the purchase is refused once soldCount reaches
        // stock. Example: stock 3 with soldCount 3 shows the alert and returns.
        if(data.stock != 0)
        {
            if(info.soldCount >= data.stock)
            {
                TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup
                (
                    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"),
                    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_cannotpurchasemore"),
                    null,
                    false,
                    false
                );

                return;
            }
        }

        //게임속도일 경우
        if(data.type == (int)StoreItemType.kPassiveSkill)
        {
            //타입아이디로 보상 패시브 정보 가져오기
            PassiveData passiveData = TMonoSingleton<LogicDataManager>.Instance.PassiveDataStorage.PassiveDataDict[data.type_id];

            //보상 패시브 리스트
            List<Passive> passives = TMonoSingleton<UserManager>.Instance.userPlayer.userPassive.GetPassives(PassiveOwnerType.kReward);

            //게임속도일 경우 1번, 아닐 경우 0 (id체크로 코딩한 곳 고침)
            bool isGameSpeedBuff = passiveData.target_type == (int)PassiveTargetType.kGameSpeed_Fix;

            //보상 패시브에 보유 중인지 확인
            Passive gamespeedPassive = passives.Find(x =>
            {
                // For a fixed-game-speed product, any held reward passive that targets fixed game
                // speed counts as already owned. Otherwise, and as a fallback, only a passive with
                // the same id matches.
                if(isGameSpeedBuff == true)
                {
                    if(x.targetType == PassiveTargetType.kGameSpeed_Fix)
                    {
                        return true;
                    }
                }
                return x.id == data.type_id;
            });

            //보유 중일 경우 팝업 디스플레이(비쌈)
            if(null != gamespeedPassive)
            {
                // When the passive is already held, the purchase continues only if OK is pressed
                // in the warning popup. Any other button drops it.
                PopupViewDelegate popupViewDelegate = new PopupViewDelegate();
                popupViewDelegate.ButtonClicked += ((int index) =>
                {
                    //정보
                    if (index == (int)PopupButtonType.kOk)
                    {
                        checkPurchaseCrystal(data, info);
                    }
                });

                TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup
                (
                    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"),
                    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_gamespeed_buy"),
                    popupViewDelegate,
                    true,
                    false
                );

                return;
            }
        }

        // Non-passive products, and passives not yet held, skip the warning and go straight on.
        checkPurchaseCrystal(data, info);
    }

    /// <summary>
    /// Crystal-priced products need confirmation in a sell popup showing the crystal cost, and
    /// purchase runs only on OK. Every other cost type goes straight to purchase.
    /// </summary>
    private void checkPurchaseCrystal(StoreProductData data, DSClientData.StoreProductInfo info)
    {
        CostType costType = (CostType)data.cost_type;
        double cost = data.cost_value;

        if (costType == CostType.kCrystal)
        {
            PopupViewDelegate popupViewDelegate = new PopupViewDelegate();
            popupViewDelegate.ButtonClicked += ((int index) =>
            {
                if (index == (int)PopupButtonType.kOk)
                {
                    purchase(costType, cost, info, data);
                }
            });

            TMonoSingleton<UIManager>.Instance.PopupController.DisplaySellPopup
            (
                TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_gem_use"),
                TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_purchasestoreitem"),
                false,
                CostType.kGold,
                0,
                true,
                costType,
                cost,
                popupViewDelegate
            );
        }
        else
        {
            purchase(costType, cost, info, data);
        }
    }

    /// <summary>
    /// Checks the balance, deducts the cost, records the spend, grants the reward, then updates,
    /// saves and redraws the sales record. When the balance is too low, it only shows a message and
    /// changes nothing.
    /// </summary>
    private void purchase(CostType costType, double cost, DSClientData.StoreProductInfo info, StoreProductData data)
    {
        if (TMonoSingleton<UserManager>.Instance.IsEnoughCost(costType, cost))
        {
            TMonoSingleton<UserManager>.Instance.AddCost(costType, -cost);

            // The spend is logged to analytics with the product id as the label.
            DSGoogleAnalyticsV4Support.LogEvent(DSGoogleAnalyticsV4Support.GetConsumeCostCategory(costType), AnalyticsAction.Purchase_Product, info != null ? info.storeProductDataId.ToString() : string.Empty, cost);

            ConsumeCostData consumeCostData = new ConsumeCostData()
            {
                type = costType,
                cost = -cost,
                description = "아이템상점 구매",
                option = info != null ? info.storeProductDataId.ToString() : string.Empty,
            };

            // The spend is also recorded as ConsumeCostData, with a negative cost and the product
            // id as option.
            TMonoSingleton<UserManager>.Instance.ChangeCost(consumeCostData);

            RandomTableTargetData rewardData = new RandomTableTargetData();

            rewardData.target = data.type;
            rewardData.option = data.type_id;

            // Gold rewards grow with the normal dungeon level: count × (store_ads_gold_value /
            // 100)^(level − 1). Example: count 100, value 110, level 3 gives 100 × 1.1² = 121.
            // Level 1 or below gives count unchanged.
            if (data.type == (int)CostType.kGold)
            {
                int level = TMonoSingleton<DungeonManager>.Instance.GetNormalDungeon().Level; 
                double cumulative = TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.store_ads_gold_value * 0.01;
                double increaseValue = level > 1 ? data.count * (Math.Pow(cumulative, level - 1)) : data.count;

                rewardData.count = increaseValue;
            }
            else
            {
                rewardData.count = data.count;
            }

            TMonoSingleton<UserManager>.Instance.AddReward(rewardData, "아이템상점");

            // The count and time are written to the record inside m_storeInfo, which is then saved
            // whole. They feed the stock check and the reset checks in updateStoreInfo.
            info.soldCount++;
            info.lastPurchaseTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;

            ClientSaveData.SaveItemStoreInfo(m_storeInfo);

            RefreshScrollView();

            DSGoogleAnalyticsV4Support.LogEvent(AnalyticsCategory.Purchase_ItemStore, info != null ? info.storeProductDataId.ToString() : string.Empty, 1);
        }
        else
        {
            // Missing crystals get their own popup. Other currencies get a tooltip message.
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
}
