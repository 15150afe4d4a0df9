/*
 * Shows a popup offering a single store product that is obtained by watching a rewarded video.
 * DrawPopup loads the saved in-game store state, reconciles it with current product data through
 * updateStoreInfo, and starts a coroutine that keeps the button disabled with a countdown until
 * the cooldown after the last purchase has passed. OnClickButton1 checks stock, asks for
 * confirmation when a matching reward passive is already owned, and passes on to purchaseButton1,
 * which grants the reward, records the sale and saves the state. DrawPopup must run before the
 * click handlers, because they read m_normalStoreInfo and m_productId_1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPurchaseHealthBuffPopup : UIPopupBase
{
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
    private Text m_textButton1Timer;
    [SerializeField]
    private GameObject m_objectButton1Timer;

    /// <summary>
    /// Store product id read from global config in DrawPopup; it must be a key of
    /// StoreProductDataDict, because the coroutine and the click handler index that dictionary
    /// directly and would throw otherwise.
    /// </summary>
    private int m_productId_1;

    /// <summary>
    /// Reconciled in-game store state shared by the coroutine, the click handler and the ad
    /// callback, which all read or change the same product entry in it; purchaseButton1 saves this
    /// whole object.
    /// </summary>
    DSClientData.NormalStoreInfo m_normalStoreInfo;

    public override UIPopupType GetPopupType()
    {
        return UIPopupType.kPurchaseHealthBuff;
    }
    /// <summary>
    /// EnablePopup and DisablePopup show and hide the bottom banner ad for as long as the popup is
    /// up.
    /// </summary>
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
        // Reconciles before any use, so ended entries are dropped and daily or monthly sold counts
        // are reset before the stock check in OnClickButton1 sees them.
        m_normalStoreInfo = updateStoreInfo(ClientSaveData.LoadNormalStoreInfo());

        m_textButton1.text = LogicDataManager.Instance.StringBagStorage.GetString("popup_hpup_button1");
        m_textButton1_1.text = LogicDataManager.Instance.StringBagStorage.GetString("popup_button1_1");

        // The config value is cast to int so it can serve as the product id key.
        m_productId_1 = (int)LogicDataManager.Instance.GlobalValueDataStorage.GlobalValueData.popup_hpup_button_1;

        // Unity's StopCoroutine by name stops only coroutines started by name, so stopping and
        // then starting with the same string keeps at most one countdown running when the popup is
        // drawn again.
        StopCoroutine("checkButton1Timer");
        StartCoroutine("checkButton1Timer");
    }

    /// <summary>
    /// Counts down cost_cooltime seconds from lastPurchaseTime, disabling the button while time
    /// remains and re-enabling it when done; when there is no saved entry for the product it exits
    /// at once and leaves the button as it was.
    /// </summary>
    IEnumerator checkButton1Timer()
    {
        StoreProductData data = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[m_productId_1];
        var info = m_normalStoreInfo.products.Find(x => x.storeProductDataId == m_productId_1);
        if (info == null)
            yield break;

        // Remaining time is recomputed from the live clock rather than decremented, so the
        // countdown stays correct across uneven frame gaps.
        TimeSpan remainingEnableTime = info.lastPurchaseTime.AddSeconds(data.cost_cooltime) - ClientTimeManager.Instance.UtcTime;

        if (remainingEnableTime.TotalSeconds > 0)
        {
            m_objectButton1Timer.SetActive(true);

            CommonLogic.EnableSprite(m_button1.image, m_spriteDisableButton1);
            m_button1.enabled = false;
        }

        // Runs once per frame; when the cooldown is already over, the loop is skipped and the code
        // below enables the button right away.
        while (remainingEnableTime.TotalSeconds > 0)
        {
            // Shows minutes:seconds with whole hours folded into minutes, for example 1 h 5 min 30
            // s shows 65:30 and 4 min 7 s shows 04:07.
            m_textButton1Timer.text = string.Format("{0:00}:{1:00}", remainingEnableTime.Hours >= 1 ? remainingEnableTime.Hours * 60 + remainingEnableTime.Minutes : remainingEnableTime.Minutes, remainingEnableTime.Seconds);
            remainingEnableTime = info.lastPurchaseTime.AddSeconds(data.cost_cooltime) - ClientTimeManager.Instance.UtcTime;

            yield return null;
        }

        // Reached both after the countdown and when no cooldown was pending, so the button ends up
        // enabled either way.
        m_objectButton1Timer.SetActive(false);

        CommonLogic.EnableSprite(m_button1.image, m_spriteEnableButton1);
        m_button1.enabled = true;
    }

    public void CancelButtonClicked()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));
        // The left-button index closes the popup as a cancel.
        buttonClickEvent((int)SelectButton.kLeft, true);
    }

    public void OnClickButton1()
    {
        SoundManager.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));

        // Both lookups use the state from the last DrawPopup, so the stock check sees sold counts
        // after any daily or monthly reset.
        StoreProductData data = LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[m_productId_1];
        var info = m_normalStoreInfo.products.Find(x => x.storeProductDataId == m_productId_1);

        // A stock of 0 means unlimited. A product with no saved entry, because it ended or left
        // store 1, cannot be bought either.
        if (null == info || (data.stock != 0 && info.soldCount >= data.stock))
        {
            UIManager.Instance.PopupController.DisplayAlertPopup(LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information")
                    , LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_cannotpurchasemore"), null);
            return;
        }

        // Only passive-skill products go through the duplicate check; every other product type
        // goes straight to purchaseButton1.
        if (data.type == (int)StoreItemType.kPassiveSkill)
        {
            PassiveData passiveData = LogicDataManager.Instance.PassiveDataStorage.PassiveDataDict[data.type_id];
            List<Passive> list = UserManager.Instance.userPlayer.userPassive.GetPassives(PassiveOwnerType.kReward);
            // Game-speed buffs match by target type rather than id, so any reward-owned game-speed
            // passive counts as a match even with a different id; other passives match only on
            // their own id.
            bool isGameSpeedBuff = passiveData.target_type == (int)PassiveTargetType.kGameSpeed_Fix; //속도 올리기

            Passive passive = list.Find(x => {
                if (isGameSpeedBuff && x.targetType == PassiveTargetType.kGameSpeed_Fix)
                    return true;
                else
                    return x.id == data.type_id;
            } );
            // When a match exists, the purchase waits for confirmation; only the right button goes
            // on, and any other choice does nothing.
            if (passive != null)
            {
                PopupViewDelegate viewDelegate = new PopupViewDelegate();
                viewDelegate.ButtonClicked += (int index) =>
                {
                    if (index == (int)SelectButton.kRight)
                    {
                        purchaseButton1(data, info);
                    }
                };

                UIManager.Instance.PopupController.DisplayAlertPopup(LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_information"),
                    LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_gamespeed_buy"),
                    viewDelegate, true);

                return;
            }
        }

        purchaseButton1(data, info);
    }

    /// <summary>
    /// Acts when the product's cost type is ad viewing. The indicator shows during the video and
    /// hides when the callback runs, whatever the result; on a failed video nothing is granted or
    /// recorded.
    /// </summary>
    private void purchaseButton1(StoreProductData data, DSClientData.StoreProductInfo info)
    {
        CostType costType = (CostType)data.cost_type;
        double cost = data.cost_value;

        if (costType == CostType.kViewAD)
        {
            UIIndicator.Display(true, true);
            ADManager.Instance.ShowRewardVideo((s, useADSkipTicket) =>
            {
                UIIndicator.Display(false, true);
                if (s)
                {
                    RandomTableTargetData targetData = new RandomTableTargetData();
                    targetData.target = data.type;
                    targetData.option = data.type_id;
                    targetData.count = data.count;
                    // The reward is built from the product's type, type_id and count as they stand
                    // in the store data.
                    UserManager.Instance.AddReward(targetData, "체력버프 팝업");

                    // Counting the sale and stamping the time start the cooldown that the
                    // coroutine reads the next time the popup is drawn.
                    info.soldCount++;
                    info.lastPurchaseTime = ClientTimeManager.Instance.UtcTime;
                    // Saves the whole reconciled state, including any counts reset by
                    // updateStoreInfo.
                    ClientSaveData.SaveNormalStoreInfo(m_normalStoreInfo);

                    // The game UI may be absent; when it is present, the store tab (if open) and
                    // the top-menu buff timer are refreshed to show the new purchase.
                    UIGame uigame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
                    if (null != uigame)
                    {
                        if (uigame.GetMainStoreView().gameObject.activeSelf)
                        {
                            uigame.GetMainStoreView().TabRefresh();
                        }

                        uigame.CheckTopMenuBuffIconTimer();
                    }

                    // The popup closes before the reward alert opens; the alert text depends on
                    // whether an ad-skip ticket was used instead of a video.
                    buttonClickEvent((int)SelectButton.kLeft, true);
                    UIManager.Instance.PopupController.DisplayAlertPopup(LogicDataManager.Instance.StringBagStorage.GetString("popup_title_ads_reward")
                        , useADSkipTicket ? LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_adsbox_ticket") : LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_ads_reward"));
                }
            }, "상단 체력 버프 광고");
        }
    }

    /// <summary>
    /// Merges saved per-product purchase state with current product data for the in-game store,
    /// saves it and returns it; a null input starts from an empty state.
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
            if(productInfo == null)
            {
                productInfo = new DSClientData.StoreProductInfo();
                productInfo.soldCount = 0;
                productInfo.storeProductDataId = aData.Key;

                beforeStoreInfo.products.Add(productInfo);
            }
            else
            { // 매일/매월 초기화 확인
                // Example: a daily product last bought before today's reset time has its soldCount
                // set back to 0, so a stock-limited product can be bought again; stock types other
                // than daily and monthly keep their count.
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

        // Read once so that every entry is judged against the same instant; the removal runs after
        // the add loop, so an entry just added for a product whose end_time has passed is dropped
        // in the same call.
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

        // Saved here as well as after a purchase, so merely opening the popup persists resets and
        // removals.
        ClientSaveData.SaveNormalStoreInfo(beforeStoreInfo);

        return beforeStoreInfo;
    }
}
