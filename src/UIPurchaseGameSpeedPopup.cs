/*
 * A game speed purchase popup that offers three products, each read from the store product table
 * by an id held in a global value. Button 1 sells an in-game store product paid for by a rewarded
 * video and locked by a cooldown countdown. Buttons 2 and 3 are cost buttons for item store
 * products. DrawPopup must run before any click, because it loads and refreshes both saved store
 * states, sets the product ids and starts the cooldown coroutine. Each click checks stock, asks
 * for confirmation if a matching reward passive is already active, then pays, grants the reward,
 * updates the shared StoreProductInfo entry and saves.
 */
using DSClientData;
using System;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseGameSpeedPopup : UIPopupBase
{   
    [SerializeField]
    private Text m_textTitle;
    [SerializeField]
    private Text m_textMessage;

    [SerializeField]
    private Text m_textButton1;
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
    private CostButton m_costButton3;

    [SerializeField]
    private Text m_textButton1Timer;
    [SerializeField]
    private GameObject m_objectButton1Timer;

    /// <summary>
    /// Keys into StoreProductDataDict, set in DrawPopup from global values. Button 1 uses the first
    /// id, and buttons 2 and 3 use the other two.
    /// </summary>
    private int m_productId_1;
    private int m_productId_2;
    private int m_productId_3;

    /// <summary>
    /// m_normalStoreInfo holds the in-game store state used by button 1, and m_itemStoreInfo holds
    /// the item store state used by buttons 2 and 3. Handlers find entries in these lists and
    /// change them in place, so saving the whole object keeps the new counts.
    /// </summary>
    private NormalStoreInfo m_normalStoreInfo;
    private ItemStoreInfo m_itemStoreInfo;

    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kPurchaseGameSpeed;
    }

    public override void EnablePopup()
    {
        // Paired with DisablePopup, so the bottom banner is visible only while the popup is
        // enabled.
        ADManager.Instance.ShowBottomBanner();
    }

    public override void DisablePopup()
    {
        ADManager.Instance.HideBottomBanner();
    }

    public void DrawPopup()
    {
        // Each overload refreshes its store's saved counts and also writes them back, so opening
        // the popup persists daily and monthly resets even if nothing is bought.
        m_normalStoreInfo = updateStoreInfo(ClientSaveData.LoadNormalStoreInfo());
        m_itemStoreInfo = updateStoreInfo(ClientSaveData.LoadItemStoreInfo());

        m_textTitle.text = LogicDataManager.Instance.StringBagStorage.GetString("popup_title_gamespeed");
        m_textMessage.text = LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_gamespeed");

        m_textButton1.text = LogicDataManager.Instance.StringBagStorage.GetString("popup_button1");
        m_textButton1_1.text = LogicDataManager.Instance.StringBagStorage.GetString("popup_button1_1");

        m_costButton2.SetName(LogicDataManager.Instance.StringBagStorage.GetString("popup_button2"));
        // The cost buttons call back into OnClickButton2 and OnClickButton3, where the stock and
        // passive checks run.
        m_costButton2.SetButton(new System.Action(() => OnClickButton2()));

        m_costButton3.SetName(LogicDataManager.Instance.StringBagStorage.GetString("popup_button3"));
        m_costButton3.SetButton(new System.Action(() => OnClickButton3()));

        // The ids must be set before the coroutine below starts, because checkButton1Timer reads
        // m_productId_1 on its first step.
        m_productId_1 = (int)LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.popup_gamespeed_button_1;
        m_productId_2 = (int)LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.popup_gamespeed_button_2;
        m_productId_3 = (int)LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.popup_gamespeed_button_3;

        StoreProductData store2Data = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[m_productId_2];
        m_costButton2.SetCost((CostType)store2Data.cost_type, store2Data.cost_value);

        StoreProductData store3Data = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[m_productId_3];
        m_costButton3.SetCost((CostType)store3Data.cost_type, store3Data.cost_value);

        // StopCoroutine by name stops a run that was started by name. This way a second DrawPopup
        // does not leave two loops writing the same timer text and button state.
        StopCoroutine("checkButton1Timer");
        StartCoroutine("checkButton1Timer");
    }

    /// <summary>
    /// Computes the time left as lastPurchaseTime plus cost_cooltime seconds, minus the current UTC
    /// time. While that is positive, the button is disabled and the countdown text is redrawn every
    /// frame. Once it reaches zero, the button is re-enabled. If the product has no entry, it exits
    /// at once and leaves the button as it was.
    /// </summary>
    private IEnumerator checkButton1Timer()
    {
        StoreProductData productData = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[m_productId_1];
        StoreProductInfo productInfo = m_normalStoreInfo.products.Find(x => x.storeProductDataId == m_productId_1);
        if (productInfo == null)
        {
            yield break;
        }

        // Example: a last purchase at 10:00:00 with a cooltime of 600 and a current time of
        // 10:07:30 leaves 2:30, so the button is locked and shows "02:30".
        var remainingEnableTime = productInfo.lastPurchaseTime.AddSeconds(productData.cost_cooltime) - ClientTimeManager.Instance.UtcTime;
        if (remainingEnableTime.TotalSeconds > 0)
        {
            m_objectButton1Timer.SetActive(true);
            CommonLogic.EnableSprite(m_button1.image, m_spriteDisableButton1);
            m_button1.enabled = false;
        }

        while (remainingEnableTime.TotalSeconds > 0)
        {
            // Hours are folded into the minutes. For example, 1 h 5 min 9 s becomes min 65 and sec
            // 9, which displays as "65:09".
            var min = (remainingEnableTime.Hours >= 1 ? (remainingEnableTime.Hours * 60) + remainingEnableTime.Minutes : remainingEnableTime.Minutes);
            var sec = remainingEnableTime.Seconds;
            m_textButton1Timer.text = string.Format("{0:00}:{1:00}", min, sec);
            // The time is recomputed after drawing and checked by the while condition. The loop
            // ends on the first frame where the cooldown has run out.
            remainingEnableTime = productInfo.lastPurchaseTime.AddSeconds(productData.cost_cooltime) - ClientTimeManager.Instance.UtcTime;
            // Waits one frame, so the countdown updates once per rendered frame.
            yield return null;
        }

        // Also runs at once when no cooldown is left, so the button always ends in the enabled
        // state.
        m_objectButton1Timer.SetActive(false);
        CommonLogic.EnableSprite(m_button1.image, m_spriteEnableButton1);
        m_button1.enabled = true;
    }

    public void CancelButtonClicked()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));
        // Sends the same left-button event that a finished purchase sends.
        buttonClickEvent((int)SelectButton.kLeft, true);
    }

    /// <summary>
    /// Button 1 handler. It checks stock against m_normalStoreInfo, asks for confirmation when a
    /// matching reward passive is active, then continues to the ad purchase.
    /// </summary>
    public void OnClickButton1()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));
        StoreProductData productData = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[m_productId_1];
        StoreProductInfo productInfo = m_normalStoreInfo.products.Find(x => x.storeProductDataId == m_productId_1);

        // A sold count at or above the stock blocks the purchase, unless the stock is the
        // unlimited marker. productInfo comes from updateStoreInfo, which adds an entry for every
        // in-game store product. Even so, an entry whose product has ended is removed, and then
        // Find returns null, which blocks the purchase too.
        if (null == productInfo || (productData.stock != (int)StockConstant.kUnlimit &&
            productInfo.soldCount >= productData.stock))
        {
            UIManager.Instance.PopupController.DisplayAlertPopup(
                LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information"),
                LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_cannotpurchasemore"));
            return;
        }

        // Only passive-skill products get the overlap check. Any other product type goes straight
        // to the purchase.
        if (productData.type == (int)StoreItemType.kPassiveSkill)
        {
            PassiveData passiveData = LogicDataManager.Instance.PassiveDataStorage.PassiveDataDict[productData.type_id];
            List<Passive> currentPassives = UserManager.Instance.userPlayer.userPassive.GetPassives(PassiveOwnerType.kReward);

            bool isGameSpeedBuff = passiveData.target_type == (int)PassiveTargetType.kGameSpeed_Fix;
            // If the product's passive targets kGameSpeed_Fix, any reward passive with that target
            // matches, whatever its id. Otherwise only a passive with the same id matches. For
            // example, buying a speed buff while a different speed buff is active still triggers
            // the warning.
            Passive targetPassive = currentPassives.Find(x => (isGameSpeedBuff && x.targetType == PassiveTargetType.kGameSpeed_Fix) ? true : x.id == productData.type_id);
            if (targetPassive != null)
            {
                PopupViewDelegate popupViewDelegate = new PopupViewDelegate();
                // Only the right (confirm) button goes on with the purchase. Any other index drops
                // it without a message.
                popupViewDelegate.ButtonClicked += (index) =>
                {
                    if ((int)SelectButton.kRight == index)
                    {
                        purchaseButton1(productData, productInfo);
                    }
                };

                UIManager.Instance.PopupController.DisplayAlertPopup(
                    LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information"),
                    LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_gamespeed_buy"),
                    popupViewDelegate);
                return;
            }
        }
        
        purchaseButton1(productData, productInfo);
    }

    /// <summary>
    /// Acts only when the product's cost type is kViewAD. The reward and count update happen inside
    /// the ad callback, and only when the ad reports success.
    /// </summary>
    private void purchaseButton1(StoreProductData productData, StoreProductInfo productInfo)
    {
        CostType costType = (CostType)productData.cost_type;
        double cost = productData.cost_value;

        if (CostType.kViewAD == costType)
        {
            // The indicator stays up while the ad runs and is hidden first thing in the callback,
            // whether or not the ad succeeded.
            UIIndicator.Display(true, true);

            ADManager.Instance.ShowRewardVideo((isSuccess, useADSkipTicket) =>
            {
                UIIndicator.Display(false, true);

                if (isSuccess)
                {
                    // The reward takes its target, option and count straight from the product row.
                    // Unlike purchase, gold is not scaled here.
                    RandomTableTargetData targetData = new RandomTableTargetData();
                    targetData.target = productData.type;
                    targetData.option = productData.type_id;
                    targetData.count = productData.count;
                    UserManager.Instance.AddReward(targetData, "게임속도 팝업");

                    // productInfo is the entry inside m_normalStoreInfo, so saving that object
                    // persists the new count. The new lastPurchaseTime is what the next
                    // checkButton1Timer run measures the cooldown from.
                    productInfo.soldCount++;
                    productInfo.lastPurchaseTime = ClientTimeManager.Instance.UtcTime;
                    ClientSaveData.SaveNormalStoreInfo(m_normalStoreInfo);

                    UIGame uiGame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
                    // The main store view is refreshed only when the game UI exists and that view
                    // is active.
                    if (null != uiGame &&
                        uiGame.GetMainStoreView().gameObject.activeSelf)
                    {
                        uiGame.GetMainStoreView().TabRefresh();
                    }

                    buttonClickEvent((int)SelectButton.kLeft, true);

                    // The message depends on whether the ad was skipped with a ticket.
                    UIManager.Instance.PopupController.DisplayAlertPopup(
                        LogicDataManager.Instance.StringBagStorage.GetString("popup_title_ads_reward"),
                        useADSkipTicket ? LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_adsbox_ticket") : LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_ads_reward"));
                }
            }, "상단 게임속도 버프 광고");
        }
    }

    /// <summary>
    /// Same checks as button 1, but against m_itemStoreInfo. The purchase is routed through
    /// checkPurchaseCrystal, so any cost type is handled by purchase.
    /// </summary>
    public void OnClickButton2()
    {
        StoreProductData productData = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[m_productId_2];
        StoreProductInfo productInfo = m_itemStoreInfo.products.Find(x => x.storeProductDataId == m_productId_2);

        // A missing entry, or a sold count at or above a limited stock, blocks the purchase with
        // the cannot-purchase-more alert.
        if (null == productInfo || (productData.stock != (int)StockConstant.kUnlimit &&
            productInfo.soldCount >= productData.stock))
        {
            UIManager.Instance.PopupController.DisplayAlertPopup(
                LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information"),
                LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_cannotpurchasemore"));
            return;
        }

        if (productData.type == (int)StoreItemType.kPassiveSkill)
        {
            PassiveData passiveData = LogicDataManager.Instance.PassiveDataStorage.PassiveDataDict[productData.type_id];
            List<Passive> currentPassives = UserManager.Instance.userPlayer.userPassive.GetPassives(PassiveOwnerType.kReward);

            bool isGameSpeedBuff = passiveData.target_type == (int)PassiveTargetType.kGameSpeed_Fix;
            Passive targetPassive = currentPassives.Find(x => (isGameSpeedBuff && x.targetType == PassiveTargetType.kGameSpeed_Fix) ? true : x.id == productData.type_id);
            if (targetPassive != null)
            {
                PopupViewDelegate popupViewDelegate = new PopupViewDelegate();
                popupViewDelegate.ButtonClicked += (index) =>
                {
                    if ((int)SelectButton.kRight == index)
                    {
                        checkPurchaseCrystal(productData, productInfo);
                    }
                };

                UIManager.Instance.PopupController.DisplayAlertPopup(
                    LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information"),
                    LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_gamespeed_buy"),
                    popupViewDelegate);
                return;
            }
        }

        checkPurchaseCrystal(productData, productInfo);
    }

    /// <summary>
    /// A crystal cost first asks for confirmation in a sell popup, and only the right button buys.
    /// Every other cost type buys straight away. Either way, the save callback writes
    /// m_itemStoreInfo, because buttons 2 and 3 take their entries from it.
    /// </summary>
    private void checkPurchaseCrystal(StoreProductData productData, StoreProductInfo productInfo)
    {
        CostType costType = (CostType)productData.cost_type;
        double cost = productData.cost_value;
        if (CostType.kCrystal == costType)
        {
            PopupViewDelegate popupViewDelegate = new PopupViewDelegate();
            popupViewDelegate.ButtonClicked += (index) =>
            {
                if ((int)SelectButton.kRight == index)
                {
                    purchase(costType, cost, productInfo, productData, ()=>
                    {
                        ClientSaveData.SaveItemStoreInfo(m_itemStoreInfo);
                    });
                }
            };

            // The crystal cost and its type are passed in so the confirmation shows what will be
            // spent.
            UIManager.Instance.PopupController.DisplaySellPopup(
                LogicDataManager.Instance.StringBagStorage.GetString("popup_title_gem_use"),
                LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_purchasestoreitem"), false,
                CostType.kGold, 0, true, costType, cost, popupViewDelegate);
        }
        else
        {
            purchase(costType, cost, productInfo, productData, () =>
            {
                ClientSaveData.SaveItemStoreInfo(m_itemStoreInfo);
            });
        }
    }

    /// <summary>
    /// Identical to OnClickButton2 except that it uses m_productId_3.
    /// </summary>
    public void OnClickButton3()
    {
        StoreProductData productData = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[m_productId_3];
        StoreProductInfo productInfo = m_itemStoreInfo.products.Find(x => x.storeProductDataId == m_productId_3);

        if (null == productInfo || (productData.stock != (int)StockConstant.kUnlimit &&
            productInfo.soldCount >= productData.stock))
        {
            UIManager.Instance.PopupController.DisplayAlertPopup(
                LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information"),
                LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_cannotpurchasemore"));
            return;
        }

        if (productData.type == (int)StoreItemType.kPassiveSkill)
        {
            PassiveData passiveData = LogicDataManager.Instance.PassiveDataStorage.PassiveDataDict[productData.type_id];
            List<Passive> currentPassives = UserManager.Instance.userPlayer.userPassive.GetPassives(PassiveOwnerType.kReward);

            bool isGameSpeedBuff = passiveData.target_type == (int)PassiveTargetType.kGameSpeed_Fix;
            Passive targetPassive = currentPassives.Find(x => (isGameSpeedBuff && x.targetType == PassiveTargetType.kGameSpeed_Fix) ? true : x.id == productData.type_id);
            if (targetPassive != null)
            {
                PopupViewDelegate popupViewDelegate = new PopupViewDelegate();
                popupViewDelegate.ButtonClicked += (index) =>
                {
                    if ((int)SelectButton.kRight == index)
                    {
                        checkPurchaseCrystal(productData, productInfo);
                    }
                };

                UIManager.Instance.PopupController.DisplayAlertPopup(
                    LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information"),
                    LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_gamespeed_buy"),
                    popupViewDelegate);
                return;
            }
        }

        checkPurchaseCrystal(productData, productInfo);
    }

    public void OkayButtonClicked()
    {
        // Sends the right-button event, the opposite of CancelButtonClicked.
        buttonClickEvent((int)SelectButton.kRight, true);
    }

    /// <summary>
    /// Brings the saved in-game store state into line with the product table. A null input starts
    /// empty. Every in-game product without an entry gets one with soldCount 0. Daily and monthly
    /// products have their count reset if they were last bought before the current reset time. Then
    /// entries whose product is gone, has ended or belongs to another store are removed, and the
    /// result is saved and returned.
    /// </summary>
    private NormalStoreInfo updateStoreInfo(NormalStoreInfo beforeStoreInfo)
    {
        if (null == beforeStoreInfo)
        {
            beforeStoreInfo = new NormalStoreInfo();
        }

        int storeType = (int)StoreType.kIngame;
        StoreData storeData = LogicDataManager.Instance.StoreDataStorage.StoreDataDict[storeType];
        foreach (var aData in LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
            if (aData.Value.store_id == storeType)
            {
                // Lookup is by product id, and only the first matching entry is adjusted.
                StoreProductInfo productInfo = beforeStoreInfo.products.Find(x => x.storeProductDataId == aData.Key);
                if (null == productInfo)
                {
                    productInfo = new StoreProductInfo();
                    productInfo.soldCount = 0;
                    productInfo.storeProductDataId = aData.Key;
                    beforeStoreInfo.products.Add(productInfo);
                }
                else
                {
                    // Example: a daily product with stock 3 has soldCount 3 and was last bought
                    // before TodayResetTime. Its count drops to 0, so it can be bought again.
                    // Other stock types keep their count across resets.
                    if ((int)StockType.kDaily == aData.Value.stock_type)
                    {
                        if (productInfo.lastPurchaseTime < ClientTimeManager.Instance.TodayResetTime)
                        {
                            productInfo.soldCount = 0;
                        }
                    }
                    else if ((int)StockType.kMonthly == aData.Value.stock_type)
                    {
                        if (productInfo.lastPurchaseTime < ClientTimeManager.Instance.CurrentMonthResetTime)
                        {
                            productInfo.soldCount = 0;
                        }
                    }
                }
            }
        }

        // The time is read once, so every entry is tested against the same instant.
        DateTime utcNow = ClientTimeManager.Instance.UtcTime;
        // This runs after the add loop, so a product that has already ended is removed even if it
        // was added just above.
        beforeStoreInfo.products.RemoveAll(x =>
        {
            StoreProductData productData;
            return (LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict.TryGetValue(x.storeProductDataId, out productData) == false
                || productData.end_time < utcNow || (productData.store_id != storeType));
        });

        ClientSaveData.SaveNormalStoreInfo(beforeStoreInfo);
        return beforeStoreInfo;
    }

    /// <summary>
    /// Same steps as the NormalStoreInfo overload, but for the kItem store. It differs only in the
    /// info type, the store id and the save call.
    /// </summary>
    private ItemStoreInfo updateStoreInfo(ItemStoreInfo beforeStoreInfo)
    {
        if (null == beforeStoreInfo)
        {
            beforeStoreInfo = new ItemStoreInfo();
        }

        int storeType = (int)StoreType.kItem;
        StoreData storeData = LogicDataManager.Instance.StoreDataStorage.StoreDataDict[storeType];
        foreach (var aData in LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
            if (aData.Value.store_id == storeType)
            {
                StoreProductInfo productInfo = beforeStoreInfo.products.Find(x => x.storeProductDataId == aData.Key);
                if (null == productInfo)
                {
                    productInfo = new StoreProductInfo();
                    productInfo.soldCount = 0;
                    productInfo.storeProductDataId = aData.Key;
                    beforeStoreInfo.products.Add(productInfo);
                }
                else
                {
                    if ((int)StockType.kDaily == aData.Value.stock_type)
                    {
                        if (productInfo.lastPurchaseTime < ClientTimeManager.Instance.TodayResetTime)
                        {
                            productInfo.soldCount = 0;
                        }
                    }
                    else if ((int)StockType.kMonthly == aData.Value.stock_type)
                    {
                        if (productInfo.lastPurchaseTime < ClientTimeManager.Instance.CurrentMonthResetTime)
                        {
                            productInfo.soldCount = 0;
                        }
                    }
                }
            }
        }

        DateTime utcNow = ClientTimeManager.Instance.UtcTime;
        beforeStoreInfo.products.RemoveAll(x =>
        {
            StoreProductData productData;
            return (LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict.TryGetValue(x.storeProductDataId, out productData) == false
                || productData.end_time < utcNow || (productData.store_id != storeType));
        });

        ClientSaveData.SaveItemStoreInfo(beforeStoreInfo);
        return beforeStoreInfo;
    }

    /// <summary>
    /// Pays and grants one product. If the balance covers the cost, it deducts the cost, logs
    /// analytics, records the spend, grants the reward (scaled if it is gold), updates the entry,
    /// calls save and sends the left-button event. A shortfall in crystals opens the
    /// not-enough-crystal popup and sends the left event. A shortfall in any other currency only
    /// plays a tooltip and leaves the popup open.
    /// </summary>
    private void purchase(CostType costType, double cost, StoreProductInfo info, StoreProductData data, Action save)
    {
        if (UserManager.Instance.IsEnoughCost(costType, cost))
        {
            // AddCost with the negated amount changes the balance. ChangeCost then receives a
            // ConsumeCostData record carrying the same negative amount.
            UserManager.Instance.AddCost(costType, -cost);
            DSGoogleAnalyticsV4Support.LogEvent(
                DSGoogleAnalyticsV4Support.GetConsumeCostCategory(costType),
                AnalyticsAction.Purchase_Product,
                info != null ? info.storeProductDataId.ToString() : string.Empty, cost);
            ConsumeCostData consumeCostData = new ConsumeCostData();
            consumeCostData.type = costType;
            consumeCostData.cost = -cost;
            consumeCostData.description = "게임속도 팝업";

            consumeCostData.option = (info != null) ? info.storeProductDataId.ToString() : string.Empty;
            UserManager.Instance.ChangeCost(consumeCostData);

            RandomTableTargetData targetData = new RandomTableTargetData();
            targetData.target = data.type;
            targetData.option = data.type_id;

            // The reward type is compared with CostType.kGold. Gold is the product count times
            // (store_ads_gold_value / 100) raised to the power of the dungeon level minus 1. For
            // example, a count of 1000 with a value of 110 at level 3 gives 1000 × 1.1² = 1210. At
            // level 1 or below, the count is used unchanged.
            if (data.type == (int)CostType.kGold)
            {
                var normal = DungeonManager.Instance.GetNormalDungeon();
                int dungeonLevel = normal.Level;
                double percent = LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.store_ads_gold_value * 0.01;
                double gold = (dungeonLevel > 1) ? data.count * Math.Pow(percent, dungeonLevel - 1) : data.count;
                targetData.count = gold;
            }
            else
            {
                targetData.count = data.count;
            }
            UserManager.Instance.AddReward(targetData, "게임속도 팝업");

            // info is non-null here, because every caller blocks a null entry before it reaches
            // purchase.
            info.soldCount++;
            info.lastPurchaseTime = ClientTimeManager.Instance.UtcTime;
            // save runs after the count and time change, so the stored state includes this
            // purchase.
            save();

            buttonClickEvent((int)SelectButton.kLeft, true);
        }
        else
        {
            // Only a crystal shortfall closes the popup, with the left event, after opening the
            // crystal popup.
            if (costType == CostType.kCrystal)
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
}
