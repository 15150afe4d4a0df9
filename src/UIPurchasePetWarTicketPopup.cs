/*
 * Shows a popup that refills pet-dungeon entry tickets in two ways: watching a rewarded video,
 * limited by a cooldown, or paying crystals after a confirmation. DrawPopup sets up the crystal
 * button with the global recharge cost and starts a coroutine that disables the video button with
 * a countdown until the saved cooldown end time passes. A successful video or a confirmed crystal
 * payment each adds one ticket through addPetWarTicket, which saves the ticket state and refreshes
 * the competition view, and then the popup closes. Two updateStoreInfo overloads reconcile saved
 * store state for the in-game and item stores, and purchase charges a cost and grants a store
 * product.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPurchasePetWarTicketPopup : UIPopupBase
{
    [SerializeField]
    private Text m_textTitle;
    [SerializeField]
    private Text m_textMessage;
    [SerializeField]
    private Text m_textButton1_1;
    [SerializeField]
    private Button m_button1;
    [SerializeField]
    private Sprite m_spriteEnableButton1;
    [SerializeField]
    private Sprite m_spriteDisableButton1;
    [SerializeField]
    private CostButton m_costButton2;
    [SerializeField]
    private Text m_textButton1Timer;
    [SerializeField]
    private GameObject m_objectButton1Timer;

    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kPurchasePetWarTicket;
    }
    public override void EnablePopup()
    {
        ADManager.Instance.ShowBottomBanner();
    }
    public override void DisablePopup()
    {
        ADManager.Instance.HideBottomBanner();
    }

    public void DrawPopup()
    {
        // The crystal button is wired to OnClickButton2 and shows the same
        // pvp_energy_recharge_cost that OnClickButton2 charges.
        m_costButton2.SetName(LogicDataManager.Instance.StringBagStorage.GetString("popup_button_ticket2"));
        m_costButton2.SetButton(OnClickButton2);
        m_costButton2.SetCost(CostType.kCrystal, LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.pvp_energy_recharge_cost);
        
        // Stopping by name before starting keeps a single countdown when DrawPopup is called
        // again.
        StopCoroutine("checkButton1Timer");
        StartCoroutine("checkButton1Timer");
    }

    /// <summary>
    /// Here the saved lastDisplayingTime holds the moment the next video becomes allowed, so the
    /// remaining time is that moment minus now; a moment already reached leaves the button enabled
    /// at once.
    /// </summary>
    IEnumerator checkButton1Timer()
    {
        var adCoolTime = ClientSaveData.LoadPetWarTicketADDelayTime();

        TimeSpan remainingEnableTime = adCoolTime.lastDisplayingTime - ClientTimeManager.Instance.UtcTime;

        if (remainingEnableTime.TotalSeconds > 0)
        {
            m_objectButton1Timer.SetActive(true);

            CommonLogic.EnableSprite(m_button1.image, m_spriteDisableButton1);
            m_button1.enabled = false;
        }

        while (remainingEnableTime.TotalSeconds > 0)
        {
            // Same mm:ss format with hours folded into minutes, for example 2 h 3 min 9 s shows
            // 123:09.
            m_textButton1Timer.text = string.Format("{0:00}:{1:00}", remainingEnableTime.Hours >= 1 ? remainingEnableTime.Hours * 60 + remainingEnableTime.Minutes : remainingEnableTime.Minutes, remainingEnableTime.Seconds);
            remainingEnableTime = adCoolTime.lastDisplayingTime - ClientTimeManager.Instance.UtcTime;

            yield return null;
        }

        m_objectButton1Timer.SetActive(false);

        CommonLogic.EnableSprite(m_button1.image, m_spriteEnableButton1);
        m_button1.enabled = true;
    }

    public void CancelButtonClicked()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));
        buttonClickEvent((int)SelectButton.kLeft, true);
    }

    /// <summary>
    /// The cooldown is re-read from saved data, and a click while it runs returns silently whether
    /// or not the button is enabled.
    /// </summary>
    public void OnClickButton1()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));

        //시간제한 체크
        var adCoolTime = ClientSaveData.LoadPetWarTicketADDelayTime();
        if ((adCoolTime.lastDisplayingTime - ClientTimeManager.Instance.UtcTime).TotalSeconds > 0)
            return;

        UIIndicator.Display(true, true);
        // The indicator hides when the callback runs; a failed video changes nothing and leaves
        // the popup open.
        ADManager.Instance.ShowRewardVideo((result, useADSkipTicket) =>
        {
            UIIndicator.Display(false, true);
            if (result)
            {
                // One ticket is added before the new cooldown is stored.
                addPetWarTicket(false);
                UIManager.Instance.PopupController.DisplayAlertPopup(LogicDataManager.Instance.StringBagStorage.GetString("popup_title_ads_reward")
                        , useADSkipTicket ? LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_adsbox_ticket") : LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_ads_reward"));
                // The next allowed time is now plus pvp_energy_recharge_ads_cost seconds; for
                // example, with a value of 600 the button is locked and counts down from 10:00.
                adCoolTime.lastDisplayingTime = ClientTimeManager.Instance.UtcTime.AddSeconds(LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.pvp_energy_recharge_ads_cost);
                ClientSaveData.SavePetWarTicketADDelayTime(adCoolTime);

                buttonClickEvent((int)SelectButton.kLeft, true);
            }
        }, "펫 결투장 입장권 충전");
    }

    /// <summary>
    /// With isMax true, sets the tickets to the maximum and nextChargeTime to now; otherwise adds
    /// one to the current count. Either way the pet-dungeon info is saved, and the competition view
    /// is refreshed if the game UI exists.
    /// </summary>
    protected void addPetWarTicket(bool isMax)
    {
        DSClientData.DungeonTicketInfo dungeonTicketInfo = UserManager.Instance.GetDungeonTicketInfo(DungeonType.kPet);
        int maxValue = (int)UserManager.Instance.GetTicketMaxCount(DungeonType.kPet);

        if (isMax)
        {
            dungeonTicketInfo.current = maxValue;
            dungeonTicketInfo.nextChargeTime = ClientTimeManager.Instance.UtcTime;
        }
        else
        {
            dungeonTicketInfo.current++;
        }

        ClientSaveData.SaveDungeonTicketInfo(DungeonType.kPet, dungeonTicketInfo);

        UIGame uigame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
        if (null != uigame)
        {
            uigame.GetCompetitionView().RefreshView();
        }
    }

    /// <summary>
    /// With enough crystals, opens a confirmation and charges only when the right button is chosen;
    /// without enough, shows the not-enough-crystal popup and closes this one.
    /// </summary>
    public void OnClickButton2()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));

        double cost = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.pvp_energy_recharge_cost;
        if (UserManager.Instance.IsEnoughCost(CostType.kCrystal, cost))
        {
            PopupViewDelegate viewDelegate = new PopupViewDelegate();
            viewDelegate.ButtonClicked += (int index) => {
                if (index == (int)SelectButton.kRight)
                {
                    // AddCost takes -cost to deduct, and ChangeCost receives a ConsumeCostData
                    // carrying the same negative amount with a description.
                    UserManager.Instance.AddCost(CostType.kCrystal, -cost);

                    ConsumeCostData costData = new ConsumeCostData();
                    costData.type = CostType.kCrystal;
                    costData.cost = -cost;
                    costData.description = "펫 결투장 입장권 모두 충전";
                    UserManager.Instance.ChangeCost(costData);

                    // Adds a single ticket, the same as the video path.
                    addPetWarTicket(false);

                    buttonClickEvent((int)SelectButton.kLeft, true);
                }
            };

            UIManager.Instance.PopupController.DisplaySellPopup(LogicDataManager.Instance.StringBagStorage.GetString("popup_title_gem_use")
            , LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_purchasestoreitem"), false, CostType.kGold, 0, true, CostType.kCrystal, cost,
            viewDelegate, false);
        }
        else
        {
            UIManager.Instance.PopupController.DisplayNotEnoughCrystalPopup();
            buttonClickEvent((int)SelectButton.kLeft, true);
        }
    }
    /// <summary>
    /// Plays the navigation sound rather than the action sound and closes with the right-button
    /// index.
    /// </summary>
    public void OkayButtonClicked()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_navigation));
        buttonClickEvent((int)SelectButton.kRight, true);
    }

    /// <summary>
    /// Reconciles saved state for the in-game store. It adds zero-count entries for new products,
    /// resets daily or monthly counts whose last purchase is before the current reset time, and
    /// removes entries whose product is gone, ended or moved to another store. It then saves and
    /// returns the result.
    /// </summary>
    private DSClientData.NormalStoreInfo updateStoreInfo(DSClientData.NormalStoreInfo beforeStoreInfo)
    {
        if (beforeStoreInfo == null)
        {
            beforeStoreInfo = new DSClientData.NormalStoreInfo();
        }

        // 신규 판매 중인 아이템은 기본 정보 추가
        int storeType = (int)StoreType.kIngame;
        StoreData storeData = LogicDataManager.Instance.StoreDataStorage.StoreDataDict[storeType];
        foreach (var aData in LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
            StockType stockType;
            if (aData.Value.store_id != storeType)
                continue;

            var productInfo = beforeStoreInfo.products.Find(x => x.storeProductDataId == aData.Key);
            if (productInfo == null)
            {
                productInfo = new DSClientData.StoreProductInfo();
                productInfo.soldCount = 0;
                productInfo.storeProductDataId = aData.Key;

                beforeStoreInfo.products.Add(productInfo);
            }
            else
            { // 매일/매월 초기화 확인
                // Example: for a daily product, an entry last bought yesterday before today's
                // reset time gets soldCount 0, while one bought after the reset keeps its count.
                stockType = (StockType)aData.Value.stock_type;
                if (stockType == StockType.kDaily)
                {
                    // 마지막 구매일이 오늘 리셋 시간보다 이전
                    if (productInfo.lastPurchaseTime < ClientTimeManager.Instance.TodayResetTime)
                    {
                        productInfo.soldCount = 0;
                    }
                }
                else if (stockType == StockType.kMonthly)
                {
                    // 마지막 구매일이 당월 리셋 시간보다 이전
                    if (productInfo.lastPurchaseTime < ClientTimeManager.Instance.CurrentMonthResetTime)
                    {
                        productInfo.soldCount = 0;
                    }
                }
            }
        }

        // The end test is strictly earlier than now, so a product whose end_time equals this
        // instant is kept; entries whose product data lookup fails are always removed.
        DateTime utcNow = ClientTimeManager.Instance.UtcTime;

        // 종료된 상품은 리스트에서 삭제
        beforeStoreInfo.products.RemoveAll(x => {
            StoreProductData productData;
            if (LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict.TryGetValue(x.storeProductDataId, out productData))
            {
                // 만료시간이 되었거나 or 상점 아이디가 달라질 경우
                return (productData.end_time < utcNow || productData.store_id != storeType);
            }
            else
            {
                return true;
            }
        });

        ClientSaveData.SaveNormalStoreInfo(beforeStoreInfo);

        return beforeStoreInfo;
    }

    /// <summary>
    /// Same reconciliation for the item store, differing in the ItemStoreInfo type, the kItem store
    /// id and saving through SaveItemStoreInfo.
    /// </summary>
    private DSClientData.ItemStoreInfo updateStoreInfo(DSClientData.ItemStoreInfo beforeStoreInfo)
    {
        if (beforeStoreInfo == null)
        {
            beforeStoreInfo = new DSClientData.ItemStoreInfo();
        }

        // 신규 판매 중인 아이템은 기본 정보 추가
        int storeType = (int)StoreType.kItem;
        StoreData storeData = LogicDataManager.Instance.StoreDataStorage.StoreDataDict[storeType];
        foreach (var aData in LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
            StockType stockType;
            if (aData.Value.store_id != storeType)
                continue;

            var productInfo = beforeStoreInfo.products.Find(x => x.storeProductDataId == aData.Key);
            if (productInfo == null)
            {
                productInfo = new DSClientData.StoreProductInfo();
                productInfo.soldCount = 0;
                productInfo.storeProductDataId = aData.Key;

                beforeStoreInfo.products.Add(productInfo);
            }
            else
            { // 매일/매월 초기화 확인
                // Monthly entries compare against the current month's reset time instead, so a
                // count from last month is cleared on the first reconciliation after the new
                // month's reset.
                stockType = (StockType)aData.Value.stock_type;
                if (stockType == StockType.kDaily)
                {
                    // 마지막 구매일이 오늘 리셋 시간보다 이전
                    if (productInfo.lastPurchaseTime < ClientTimeManager.Instance.TodayResetTime)
                    {
                        productInfo.soldCount = 0;
                    }
                }
                else if (stockType == StockType.kMonthly)
                {
                    // 마지막 구매일이 당월 리셋 시간보다 이전
                    if (productInfo.lastPurchaseTime < ClientTimeManager.Instance.CurrentMonthResetTime)
                    {
                        productInfo.soldCount = 0;
                    }
                }
            }
        }

        // A single timestamp is used for every entry, so products ending mid-call are judged
        // consistently.
        DateTime utcNow = ClientTimeManager.Instance.UtcTime;

        // 종료된 상품은 리스트에서 삭제
        beforeStoreInfo.products.RemoveAll(x => {
            StoreProductData productData;
            if (LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict.TryGetValue(x.storeProductDataId, out productData))
            {
                // 만료시간이 되었거나 or 상점 아이디가 달라질 경우
                return (productData.end_time < utcNow || productData.store_id != storeType);
            }
            else
            {
                return true;
            }
        });

        ClientSaveData.SaveItemStoreInfo(beforeStoreInfo);

        return beforeStoreInfo;
    }

    /// <summary>
    /// Charges the cost when affordable, logs the purchase to analytics, records the spend, grants
    /// the product, counts the sale and calls save so that the caller chooses which store state is
    /// persisted, then closes the popup. When unaffordable, a crystal cost shows the
    /// not-enough-crystal popup and closes this one, while any other cost type shows a tooltip and
    /// leaves it open.
    /// </summary>
    private void purchase(CostType costType, double cost, DSClientData.StoreProductInfo info, StoreProductData data, Action save)
    {
        if (UserManager.Instance.IsEnoughCost(costType, cost))
        {
            UserManager.Instance.AddCost(costType, -cost);
            // The product id goes out as the event label, or an empty string when info is null.
            DSGoogleAnalyticsV4Support.LogEvent(DSGoogleAnalyticsV4Support.GetConsumeCostCategory(costType), AnalyticsAction.Purchase_Product,
                info != null ? info.storeProductDataId.ToString() : string.Empty, cost);

            ConsumeCostData costData = new ConsumeCostData();
            costData.type = costType;
            costData.cost = -cost;
            costData.description = "게임속도 팝업";
            costData.option = info != null ? info.storeProductDataId.ToString() : string.Empty;
            UserManager.Instance.ChangeCost(costData);

            RandomTableTargetData targetData = new RandomTableTargetData();
            targetData.target = data.type;
            targetData.option = data.type_id;

            // Gold scales with the normal dungeon level as count × rate^(level − 1), where rate is
            // store_ads_gold_value percent; for example, count 100, value 110 and level 3 give 100
            // × 1.1² = 121, while level 1 or below gives the plain count.
            if (data.type == (int)CostType.kGold)
            {
                int stage = DungeonManager.Instance.GetNormalDungeon().Level;
                double rate = (LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.store_ads_gold_value * 0.01);
                double finalGoldValue = (stage > 1) ? data.count * Math.Pow(rate, stage - 1) : data.count;
                targetData.count = finalGoldValue;
            }
            else
            {
                targetData.count = data.count;
            }
            UserManager.Instance.AddReward(targetData, "게임속도 팝업");

            // The sold count and time feed the stock and cooldown checks; save must persist the
            // object that owns info for them to last.
            info.soldCount++;
            info.lastPurchaseTime = ClientTimeManager.Instance.UtcTime;

            save();

            buttonClickEvent((int)SelectButton.kLeft, true);
        }
        else if (costType == CostType.kCrystal)
        {
            UIManager.Instance.PopupController.DisplayNotEnoughCrystalPopup();
            buttonClickEvent((int)SelectButton.kLeft, true);
        }
        else
        {
            TooltipTextComponent.PlayCostNotEnoughMessage(costType);
        }
    }
}
