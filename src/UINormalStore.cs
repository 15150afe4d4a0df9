/*
 * Shows the in-game ("normal") store products in a recycling scroll view and handles their
 * purchase. It follows the same flow as the item store: load and reconcile the saved sales record,
 * fill cells from it by index, and on a button press re-reconcile, check stock and held passives,
 * and confirm crystal costs. In addition, a product priced as watching an ad plays a reward video
 * instead of charging, and both payment paths end in giveProducts. giveProducts grants the reward,
 * updates and saves the record, redraws the cells, and tells the game UI to recheck buff timers
 * for two configured products.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using PelbeLor.Library;

public class UINormalStore : MonoBehaviour
{
    [SerializeField]
    private LoopVerticalScrollRect m_scrollRect = null;

    [SerializeField]
    private Sprite m_spriteFirstCellBackground = null;

    [SerializeField]
    private Sprite m_spriteSecondCellBackground = null;

    /// <summary>
    /// Sales record for this store. List index equals cell index, and it is null until Initialize.
    /// </summary>
    private DSClientData.NormalStoreInfo m_storeInfo = null;

    public void Initialize()
    {
        // Reconciled and saved before sizing, so the view never shows expired or closed products.
        m_storeInfo = updateStoreInfo(ClientSaveData.LoadNormalStoreInfo());

        m_scrollRect.SetUpdateCellEvent(updateCell);
        m_scrollRect.prefabName = "NormalStore Cell";
        m_scrollRect.totalCount = m_storeInfo.products.Count;

        // With no products the scroll view is hidden instead of refilled.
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
    /// Same reconciliation as the item store, for the in-game store type. New open products are
    /// appended with soldCount 0, daily or monthly counts are cleared after their reset point, and
    /// records that are expired, closed, moved or missing from the table are removed, then
    /// everything is saved.
    /// </summary>
    private DSClientData.NormalStoreInfo updateStoreInfo(DSClientData.NormalStoreInfo beforeStoreInfo)
    {
        if (null == beforeStoreInfo)
        {
            beforeStoreInfo = new DSClientData.NormalStoreInfo();
        }

        int storeType = (int)StoreType.kIngame;
        StoreData storeData = TMonoSingleton<LogicDataManager>.Instance.StoreDataStorage.StoreDataDict[storeType];

        //새로 추가된 상품 체크
        foreach (var aData in TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
            if (aData.Value.store_id == storeType && aData.Value.open == 1)
            {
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
                    switch ((StockType)aData.Value.stock_type)
                    {
                        case StockType.kDaily:
                            // Cleared only when the last purchase predates today's reset time.
                            // Stock types other than daily and monthly keep their count.
                            if (productInfo.lastPurchaseTime < TMonoSingleton<ClientTimeManager>.Instance.TodayResetTime)
                            {
                                productInfo.soldCount = 0;
                            }
                            break;
                        case StockType.kMonthly:
                            if (productInfo.lastPurchaseTime < TMonoSingleton<ClientTimeManager>.Instance.CurrentMonthResetTime)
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
        // Expiry is only checked here, so an expired but open product added in the loop above is
        // removed again before display.
        beforeStoreInfo.products.RemoveAll(x =>
        {
            StoreProductData storeProductData;
            if (TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict.TryGetValue(x.storeProductDataId, out storeProductData))
            {
                return storeProductData.end_time < currentTime || storeProductData.store_id != storeType || storeProductData.open == 0;
            }
            return true;
        });

        ClientSaveData.SaveNormalStoreInfo(beforeStoreInfo);

        return beforeStoreInfo;
    }

    /// <summary>
    /// Call after the product list or counts change. It resizes to the list and refills the visible
    /// cells.
    /// </summary>
    public void RefreshScrollView()
    {
        m_scrollRect.totalCount = m_storeInfo.products.Count;
        m_scrollRect.RefreshCells();
    }

    private void updateCell(GameObject cellObject, int index)
    {
        UINormalStoreCell uiCell = cellObject.GetComponent<UINormalStoreCell>();
        uiCell.SetSelectPurchaseButtonEvent(selectPurchaseButton);
		// Even rows get the first background and odd rows the second.
		uiCell.SetProductInfo(m_storeInfo.products[index], index % 2 == 0 ? m_spriteFirstCellBackground : m_spriteSecondCellBackground);
    }

    private void selectPurchaseButton(DSClientData.StoreProductInfo info)
    {
        // Re-reconciles first so a reset that happened while the store stayed open applies before
        // the limit check.
        m_storeInfo = updateStoreInfo(m_storeInfo);

        StoreProductData data = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[info.storeProductDataId];

        // A stock of 0 means unlimited. Otherwise, soldCount at or above stock blocks the purchase
        // with an alert.
        if (data.stock != 0)
        {
            if (info.soldCount >= data.stock)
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
        if (data.type == (int)StoreItemType.kPassiveSkill)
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
                // A fixed-game-speed product counts as owned if any reward passive targets fixed
                // game speed. Other passives match by id only.
                if (isGameSpeedBuff == true)
                {
                    if (x.targetType == PassiveTargetType.kGameSpeed_Fix)
                    {
                        return true;
                    }
                }
                return x.id == data.type_id;
            });

            //보유 중일 경우 팝업 디스플레이(비쌈)
            if (null != gamespeedPassive)
            {
                // Already-owned passive: buying continues to the cost check only when OK is
                // pressed.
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

        // Everything not stopped above goes on to the cost confirmation.
        checkPurchaseCrystal(data, info);
    }

    /// <summary>
    /// Crystal prices are confirmed in a sell popup first, and other cost types buy at once.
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

    private void purchase(CostType costType, double cost, DSClientData.StoreProductInfo info, StoreProductData data)
    {
        // Ad-priced products charge nothing. A loading indicator shows while the reward video runs
        // and is hidden in its callback. Only a successful result grants the product and shows the
        // reward popup, whose text depends on whether an ad skip ticket was used. A failed video
        // leaves soldCount unchanged.
        if (costType == CostType.kViewAD)
        {
            UIIndicator.Display(true);
            TMonoSingleton<ADManager>.Instance.ShowRewardVideo((s, useADSkipTicket) =>
            {
                UIIndicator.Display(false);

                if (s)
                {
                    giveProducts(data, info);

                    TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup
                    (
                        TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_ads_reward"),
                        useADSkipTicket ? TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_adsbox_ticket") : TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_ads_reward"),
                        null,
                        false,
                        false
                    );
                }
            }, string.Format("{0}(일반상점)", info != null ? info.storeProductDataId.ToString() : string.Empty));
        }
        else
        {
            // Paid path: deduct and record the spend only when the balance covers it, then grant.
            // Otherwise show the not-enough message for that currency.
            if (TMonoSingleton<UserManager>.Instance.IsEnoughCost(costType, cost))
            {
                TMonoSingleton<UserManager>.Instance.AddCost(costType, -cost);


                ConsumeCostData consumeCostData = new ConsumeCostData()
                {
                    type = costType,
                    cost = -cost,
                    description = "일반상점 구매",
                    option = info != null ? info.storeProductDataId.ToString() : string.Empty,
                };

                TMonoSingleton<UserManager>.Instance.ChangeCost(consumeCostData);

                giveProducts(data, info);
            }
            else
            {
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

    /// <summary>
    /// Shared final step for ad and paid purchases. It grants the reward, updates the sales record,
    /// saves, and redraws.
    /// </summary>
    private void giveProducts(StoreProductData data, DSClientData.StoreProductInfo info)
    {
        RandomTableTargetData rewardData = new RandomTableTargetData();

        rewardData.target = data.type;
        rewardData.option = data.type_id;

        if (data.type == (int)CostType.kGold)
        {
            int level = TMonoSingleton<DungeonManager>.Instance.GetNormalDungeon().Level;
            double cumulative = TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.store_ads_gold_value * 0.01;
            // Gold scales with the normal dungeon level as count × (store_ads_gold_value /
            // 100)^(level − 1). Example: count 50, value 120, level 2 gives 60.
            double increaseValue = level > 1 ? data.count * (Math.Pow(cumulative, level - 1)) : data.count;

            rewardData.count = increaseValue;
        }
        else
        {
            rewardData.count = data.count;
        }

        TMonoSingleton<UserManager>.Instance.AddReward(rewardData, "일반상점");

        // Updates the record held in m_storeInfo, so the save below and later stock and reset
        // checks see this purchase.
        info.soldCount++;
        info.lastPurchaseTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;

        ClientSaveData.SaveNormalStoreInfo(m_storeInfo);

        RefreshScrollView();
        // Buying either of the two products whose ids are set in the global values makes the game
        // UI recheck its top-menu buff icon timer. A missing game UI is skipped.
        if (info.storeProductDataId == TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.popup_atkup_button_1
            || info.storeProductDataId == TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.popup_hpup_button_1)
        {
            var uiGame = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
            if(uiGame != null)
            {
                uiGame.CheckTopMenuBuffIconTimer();
            }
        }
    }
}
