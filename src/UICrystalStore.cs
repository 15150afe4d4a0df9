/*
 * Uses the same reconcile-and-list scheme as the buff store, for store id 4, where buying goes
 * through in-app purchase. Initialize loads the saved state, reconciles it and fills the scroll
 * list. Each cell calls selectPurchaseButton with its product info. That method reconciles, checks
 * stock, shows a busy indicator and starts an IAPManager request. On success the rewards are added
 * to the saved post list as mail rather than granted directly, the sale is recorded and saved, the
 * list is redrawn, and the user data is backed up to the server. m_storeInfo is shared by the list
 * and the purchase callback.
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
using UnityEngine.Purchasing;

public class UICrystalStore : MonoBehaviour
{
    [SerializeField]
    private LoopVerticalScrollRect m_scrollRect;
    [SerializeField]
    private Sprite m_spriteFirstCellBackground;
    [SerializeField]
    private Sprite m_spriteSecondCellBackground;
    /// <summary>
    /// Null until Initialize. Cells hold references to its entries, which the purchase callback
    /// changes.
    /// </summary>
    private CrystalStoreInfo m_storeInfo;

    public void Initialize()
    {
        // Reconciling before the count is read drops ended products and resets expired limits.
        m_storeInfo = updateStoreInfo(ClientSaveData.LoadCrystalStoreInfo());

        // totalCount must match products.Count for updateCell's indexing to stay in range.
        m_scrollRect.SetUpdateCellEvent(updateCell);
        m_scrollRect.prefabName = "CrystalStore Cell";
        m_scrollRect.totalCount = m_storeInfo.products.Count;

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
    /// Reconciles the state like the buff store: adds open products of store 4 with soldCount 0,
    /// applies resets, removes stale entries and saves with SaveCrystalStoreInfo. It changes and
    /// returns the object passed in, or a new one when given null.
    /// </summary>
    private CrystalStoreInfo updateStoreInfo(CrystalStoreInfo beforeStoreInfo)
    {
        if (beforeStoreInfo == null)
        {
            beforeStoreInfo = new CrystalStoreInfo();
        }

        int storeType = 4;

        var storeData = TMonoSingleton<LogicDataManager>.Instance.StoreDataStorage.StoreDataDict[storeType];
        foreach (var aData in TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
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
                    var stockType = (StockType)aData.Value.stock_type;
                    // Example: a monthly product last bought before CurrentMonthResetTime has its
                    // soldCount set back to 0. Other stock types are left unchanged.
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

        DateTime utcNow = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
        // An entry is removed when its id is gone from the table, its end_time has passed, its
        // store_id changed or open is 0.
        beforeStoreInfo.products.RemoveAll(x =>
        {
            StoreProductData data;
            if (TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict.TryGetValue(x.storeProductDataId, out data))
            {
                return data.end_time < utcNow || data.store_id != storeType || data.open == 0;
            }
            return true;
        });

        ClientSaveData.SaveCrystalStoreInfo(beforeStoreInfo);
        return beforeStoreInfo;
    }

    /// <summary>
    /// Called after a successful purchase so the rows show the new count.
    /// </summary>
    public void RefreshScrollView()
    {
        m_scrollRect.totalCount = m_storeInfo.products.Count;
        m_scrollRect.RefreshCells();
    }

    private void updateCell(GameObject cellObject, int index)
    {
        var cell = cellObject.GetComponent<UICrystalStoreCell>();
        cell.SetSelectPurchaseButtonEvent(selectPurchaseButton);
        // Backgrounds alternate by index parity.
        cell.SetProductInfo(m_storeInfo.products[index], index % 2 == 0 ? m_spriteFirstCellBackground : m_spriteSecondCellBackground);
    }

    private void selectPurchaseButton(StoreProductInfo info)
    {
        // Reconciling again applies any reset that passed while the store was open before stock is
        // checked.
        m_storeInfo = updateStoreInfo(m_storeInfo);

        var storeProductData = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[info.storeProductDataId];
        // A stock of 0 means unlimited. Otherwise reaching stock shows an alert and no request is
        // made.
        if (storeProductData.stock != 0 && info.soldCount >= storeProductData.stock)
        {
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_cannotpurchasemore"));
            return;
        }

        // Here cost_value is the key of the IAP table row and is also passed to IAPReadyRequest. A
        // missing row throws before the indicator appears.
        var storeIAPData = TMonoSingleton<LogicDataManager>.Instance.StoreIAPDataStorage.StoreIAPDataDict[storeProductData.cost_value];
        {
            // The indicator is shown before the request and hidden in the callback whether or not
            // the purchase succeeds.
            UIIndicator.Display(true, true);
            TMonoSingleton<IAPManager>.Instance.IAPReadyRequest(info.storeProductDataId, true, storeProductData.cost_value, (result, purchaseEventArgs, error) =>
            {
                // On failure only the indicator is hidden. The sold count and post list stay
                // unchanged.
                if (result)
                {
                    // The post list is loaded, extended and saved again. Each entry expires
                    // time_limit seconds after the current UTC time.
                    var postInfoList = ClientSaveData.LoadPostInfoList();

                    var mailData = TMonoSingleton<LogicDataManager>.Instance.MailDataStorage.MailDataDict[storeIAPData.mail];

                    PostInfo postInfo = new PostInfo();
                    postInfo.expiredTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime.AddSeconds(mailData.time_limit);
                    postInfo.titleKey = mailData.name;
                    postInfo.messageKey = mailData.desc;
                    postInfo.rewardInfo = new PostRewardInfo();
                    postInfo.rewardInfo.id = storeProductData.type_id;
                    // The main reward takes the product's type_id, type and count.
                    postInfo.rewardInfo.costType = storeProductData.type;
                    postInfo.rewardInfo.amount = storeProductData.count;

                    postInfoList.postInfoList.Add(postInfo);

                    // The bonus goes in as a separate second entry, only when bonus_count is above
                    // 0.
                    if (storeProductData.bonus_count > 0)
                    {
                        PostInfo info2 = new PostInfo();
                        info2.expiredTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime.AddSeconds(mailData.time_limit);
                        info2.titleKey = mailData.name;
                        info2.messageKey = mailData.desc;
                        info2.rewardInfo = new PostRewardInfo();
                        info2.rewardInfo.id = storeProductData.bonus_type_id;
                        info2.rewardInfo.costType = storeProductData.bonus_type;
                        info2.rewardInfo.amount = storeProductData.bonus_count;

                        postInfoList.postInfoList.Add(info2);
                    }

                    ClientSaveData.SavePostInfoList(postInfoList);

                    (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame).EnableNewPostImage(true);
                    // The alert text comes from the mail row's popup string key.
                    TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(mailData.popup));

                    // The count rises by one per purchase regardless of the product's count,
                    // unlike the buff store.
                    info.soldCount += 1;
                    info.lastPurchaseTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
                    ClientSaveData.SaveCrystalStoreInfo(m_storeInfo);

                    RefreshScrollView();

                    // The backup runs after the local saves above.
                    TMonoSingleton<UserManager>.Instance.BackupUserDataToServer();
                }
                UIIndicator.Display(false, true);
            });
        }
    }
}
