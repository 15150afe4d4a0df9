using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using PelbeLor.Library;
#if UNITY_IPHONE
using UnityEngine.SocialPlatforms;
#endif

public class UITreasureStore : MonoBehaviour
{
    [SerializeField]
    private LoopVerticalScrollRect m_scrollRect;
	[SerializeField]
	private GameObject m_objectEmptyView;
    [SerializeField]
    private Sprite m_spriteFirstCellBackground;
    [SerializeField]
    private Sprite m_spriteSecondCellBackground;
    [SerializeField]
    private Text m_textRefreshTime;

    private DSClientData.TreasureStoreInfo m_treasureStoreInfo;

    public void Initialize()
    {
        setTreasureStoreInfo();
        m_scrollRect.SetUpdateCellEvent(updateCell);
        m_scrollRect.prefabName = "TreasureStore Cell";
        m_scrollRect.totalCount = m_treasureStoreInfo.products.Count + m_treasureStoreInfo.summonProducts.Count;
		if(m_scrollRect.totalCount > 0){
			m_scrollRect.gameObject.SetActive(true);
			m_objectEmptyView.SetActive(false);
        	m_scrollRect.RefillCells();
		}else{
			m_scrollRect.gameObject.SetActive(false);
			m_objectEmptyView.SetActive(true);
		}
    }

    public void OnClickRefreshStoreButton()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySFX(DSAudioClipBox.GetAudioClip(AudioClipType.bt_activeSkill));
        if(TMonoSingleton<UserManager>.Instance.userTreasure.treasures.Count >= TMonoSingleton<LogicDataManager>.Instance.TreasureDataStorage.treasureCount)
        {
            return;
        }
		CostType type = CostType.kCrystal;
		double cost = TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.treasure_buylist_autoreset_price;
	    PopupViewDelegate showSellPopupViewDelegate = new PopupViewDelegate ();
		showSellPopupViewDelegate.ButtonClicked += (int index) => {
			if(index == (int)PopupButtonType.kOk)
			{
				if(TMonoSingleton<UserManager>.Instance.IsEnoughCost(type, cost))
				{
					TMonoSingleton<UserManager>.Instance.AddCost(type, -cost);
                    DSGoogleAnalyticsV4Support.LogEvent(DSGoogleAnalyticsV4Support.GetConsumeCostCategory(type), AnalyticsAction.Refresh_TreasureStore, string.Empty, cost);
                    ConsumeCostData consumeCostData = new ConsumeCostData();
                    consumeCostData.type = type;
                    consumeCostData.cost = -cost;
                    consumeCostData.description = "유물상점 초기화";
                    consumeCostData.option = string.Empty;
                    TMonoSingleton<UserManager>.Instance.ChangeCost(consumeCostData);

                    m_treasureStoreInfo = generateNewStoreInfo(m_treasureStoreInfo);
					m_scrollRect.totalCount = m_treasureStoreInfo.products.Count + m_treasureStoreInfo.summonProducts.Count;
					
					RefreshScrollView(true);
				}
				else
				{
					if(type == CostType.kCrystal)
					{
						TMonoSingleton<UIManager>.Instance.PopupController.DisplayNotEnoughCrystalPopup();
					}
					else
					{
						TooltipTextComponent.PlayCostNotEnoughMessage(type);
					}
				}
			}
    	};

		TMonoSingleton<UIManager>.Instance.PopupController.DisplaySellPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_refreshstore"),
            TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_refreshstore"), false, CostType.kGold, 0, true, type, cost, showSellPopupViewDelegate,false);
    }

    private void setTreasureStoreInfo()
    {
        DSClientData.TreasureStoreInfo info = ClientSaveData.LoadTreasureStoreInfo();

        DateTime utcNow = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
        if(info == null || info.expiredTime < utcNow)
        {
            m_treasureStoreInfo = generateNewStoreInfo(info);
        }
        else
        {
            m_treasureStoreInfo = info;

            m_treasureStoreInfo.products.RemoveAll((x) => {
                StoreProductData productData = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[x.storeProductDataId];
                return productData.end_time < utcNow;
            });
        }
    }

    private void Update()
    {
        if(m_treasureStoreInfo != null)
        {
            TimeSpan remainTime = m_treasureStoreInfo.expiredTime - TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
            m_textRefreshTime.text = string.Format("{0} {1:00}:{2:00}:{3:00}", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui_desc_autorefreshtime_treasurestore"), 
                remainTime.Hours, remainTime.Minutes, remainTime.Seconds);

            if(remainTime.TotalSeconds <= 0)
            {
                m_treasureStoreInfo = generateNewStoreInfo(m_treasureStoreInfo);
                m_scrollRect.totalCount = m_treasureStoreInfo.products.Count + m_treasureStoreInfo.summonProducts.Count;
                RefreshScrollView(true);
            }
        }
    }

    private DSClientData.TreasureStoreInfo generateNewStoreInfo(DSClientData.TreasureStoreInfo beforeStoreInfo)
    {
        DSClientData.TreasureStoreInfo storeInfo = new DSClientData.TreasureStoreInfo();
        storeInfo.expiredTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime
            .AddSeconds(TMonoSingleton<LogicDataManager>.Instance.GlobalValueDataStorage.GlobalValueData.treasure_buylist_autoreset_time);
        
        StoreData data = TMonoSingleton<LogicDataManager>.Instance.StoreDataStorage.StoreDataDict[(int)StoreType.kTreasure];

        int rateGroup = data.product_rate_group_1;
        int rateGroup2 = data.product_rate_group_2;

        List<PelbeLor.Library.Tuple<int, int>> generalItems = new List<PelbeLor.Library.Tuple<int, int>>();
        List<PelbeLor.Library.Tuple<int, int>> kindTreasureSummons = new List<PelbeLor.Library.Tuple<int, int>>();
        List<int> userTreasures = TMonoSingleton<UserManager>.Instance.userTreasure.GetUserTreasureIds();

        foreach(var value in TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict)
        {
            if(value.Value.open == 1)
            {
                if(userTreasures.Contains(value.Value.type_id))
                {
                    continue;
                }

                if(value.Value.rate_group == rateGroup)
                {
                    generalItems.Add(new PelbeLor.Library.Tuple<int, int>(value.Key, value.Value.rate));
                }
                else if(value.Value.rate_group == rateGroup2)
                {
                    kindTreasureSummons.Add(new PelbeLor.Library.Tuple<int, int>(value.Key, value.Value.rate));
                }
            }
        }

        List<int> generalItemsResult = RandomUtility.GenerateProbResult(generalItems, data.product_count_1);
        List<int> kindTreasureSummonsResult = RandomUtility.GenerateProbResult(kindTreasureSummons, data.product_count_2);

        for(int i = 0;i < generalItemsResult.Count;i++)
        {
            DSClientData.StoreProductInfo productInfo = new DSClientData.StoreProductInfo();
            productInfo.storeProductDataId = generalItemsResult[i];
            productInfo.soldCount = 0;
            storeInfo.products.Add(productInfo);
        }

        for(int i = 0;i < kindTreasureSummonsResult.Count;i++)
        {
            DSClientData.StoreProductInfo productInfo = new DSClientData.StoreProductInfo();
            productInfo.storeProductDataId = kindTreasureSummonsResult[i];
            productInfo.soldCount = 0;
            storeInfo.products.Add(productInfo);
        }

        if(data.gacha_group != 0)
        {
            var datas = TMonoSingleton<LogicDataManager>.Instance.StoreSummonDataStorage.StoreSummonGroupDataDict[data.gacha_group];
            for(int i = 0;i < datas.Count;i++)
            {
                DSClientData.StoreSummonInfo summonInfo = new DSClientData.StoreSummonInfo();
                summonInfo.storeSummonDataId = datas[i].id;
                summonInfo.enableGachaTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;
                if(beforeStoreInfo != null)
                {
                    var beforeSummonInfo = beforeStoreInfo.summonProducts.Find((x) => x.storeSummonDataId == datas[i].id);
                    if(beforeSummonInfo != null)
                    {
                        summonInfo.enableGachaTime = beforeSummonInfo.enableGachaTime;
                    }
                }

                storeInfo.summonProducts.Add(summonInfo);
            }
        }

        ClientSaveData.SaveTreasureStoreInfo(storeInfo);

        return storeInfo;
    }

    public void RefreshScrollView(bool isRefill = false)
	{
		m_scrollRect.totalCount = m_treasureStoreInfo.products.Count + m_treasureStoreInfo.summonProducts.Count;
		if(m_scrollRect.totalCount > 0)
		{
			m_scrollRect.gameObject.SetActive(true);
			m_objectEmptyView.SetActive(false);
			if(isRefill)
			{
	        	m_scrollRect.RefillCells();
			}
			else
			{
				m_scrollRect.RefreshCells();
			}
		}
		else
		{
			m_scrollRect.gameObject.SetActive(false);
			m_objectEmptyView.SetActive(true);
		}
	}
	
	private void updateCell(GameObject cellObject, int index)
    {
        UITreasureStoreCell cell = cellObject.GetComponent<UITreasureStoreCell>();
        bool isProduct = index < m_treasureStoreInfo.products.Count;

        if(isProduct)
        {
            cell.SetSelectedEvent(selectedProduct);
            cell.SetProduct(m_treasureStoreInfo.products[index].storeProductDataId, index % 2 == 0 ? m_spriteFirstCellBackground : m_spriteSecondCellBackground);
        }
        else
        {
            cell.SetSelectedEvent(selectedSummon);
            int summonIndex = index - m_treasureStoreInfo.products.Count;
            DSClientData.StoreSummonInfo info = m_treasureStoreInfo.summonProducts[summonIndex];
            cell.SetSummon(info.storeSummonDataId, info, index % 2 == 0 ? m_spriteFirstCellBackground : m_spriteSecondCellBackground);
        }
    }

    private void selectedProduct(int productId)
    {
        StoreProductData data = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[productId];
        DSClientData.StoreProductInfo info = m_treasureStoreInfo.products.Find((x) => x.storeProductDataId == productId);

        if(data.stock_type == 0 && data.stock != 0 && data.stock <= info.soldCount)
        {
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"),
                TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_cannotpurchasemore"), null);
            return;
        }

        if(TMonoSingleton<UserManager>.Instance.userTreasure.treasures.Count >= TMonoSingleton<UserManager>.Instance.TreasureInventorySlotCount)
        {
			TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"),
				TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_notenoughtreasureslot"), null);
            return;
        }

        if(TMonoSingleton<UserManager>.Instance.userTreasure.ContainTreasureId(data.type_id))
        {
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"),
                TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_gettreasure_fail1"), null);
            return;
        }

        CostType costType = (CostType)data.cost_type;
        double cost = data.cost_value;

        if(costType == CostType.kCrystal)
        {
            PopupViewDelegate popupViewDelegate = new PopupViewDelegate();
            popupViewDelegate.ButtonClicked += (index) =>
            {
                if(index == (int)PopupButtonType.kOk)
                {
                    purchaseProduct(costType, cost, data, info);
                }
            };

            TMonoSingleton<UIManager>.Instance.PopupController.DisplaySellPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_title_gem_use"),
                TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_crystal_producttreasure"),
                false, CostType.kGold, 0, true, costType, cost, popupViewDelegate, false);
        }
        else
        {
            purchaseProduct(costType, cost, data, info);
        }
    }

    private void purchaseProduct(CostType costType, double cost, StoreProductData data, DSClientData.StoreProductInfo info)
    {
        if(TMonoSingleton<UserManager>.Instance.IsEnoughCost(costType, cost))
        {
            TreasureData treasureData = TMonoSingleton<LogicDataManager>.Instance.TreasureDataStorage.TreasureDataDict[data.type_id];
            DSClientData.TreasureInfo treasureInfo = new DSClientData.TreasureInfo();
            treasureInfo.dataId = data.type_id;
            treasureInfo.passiveLevel = 1;
            Treasure treasure = new Treasure(treasureInfo);
            TMonoSingleton<UserManager>.Instance.userTreasure.AddTreasure(treasure, true);
            treasure.SaveTreasureData();

            TMonoSingleton<UserManager>.Instance.AddCost(costType, -cost);

            DSGoogleAnalyticsV4Support.LogEvent(DSGoogleAnalyticsV4Support.GetConsumeCostCategory(costType), AnalyticsAction.Purchase_Treasure, data != null ? data.type_id.ToString() : string.Empty, cost);
            ConsumeCostData consumeCostData = new ConsumeCostData();
            consumeCostData.type = costType;
            consumeCostData.cost = -cost;
            consumeCostData.description = "유물 구매";
            consumeCostData.option = info != null ? info.storeProductDataId.ToString() : string.Empty;
            TMonoSingleton<UserManager>.Instance.ChangeCost(consumeCostData);

            TMonoSingleton<DailyMissionManager>.Instance.AddMissionCount(MissionGoalType.kPurchaseTreasure, (BigInteger)1);

            info.soldCount += 1;
            info.lastPurchaseTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime;

            if(data.count <= info.soldCount)
            {
                m_treasureStoreInfo.products.Remove(info);
            }

            ClientSaveData.SaveTreasureStoreInfo(m_treasureStoreInfo);
            TMonoSingleton<TutorialManager>.Instance.CheckTutorialOpenCount(TutorialManager.TutorialOpenCondition.kPurchaseFirstTreasure, 0);

            RefreshScrollView();
        }
		else
		{
			if(costType == CostType.kCrystal)
			{
				TMonoSingleton<UIManager>.Instance.PopupController.DisplayNotEnoughCrystalPopup();
			}
			else
			{
				TooltipTextComponent.PlayCostNotEnoughMessage(costType);
			}
		}
    }

    private void selectedSummon(int summonId)
    {
        StoreSummonData data = TMonoSingleton<LogicDataManager>.Instance.StoreSummonDataStorage.StoreSummonDataDict[summonId];
        DSClientData.StoreSummonInfo info = m_treasureStoreInfo.summonProducts.Find((x) => x.storeSummonDataId == summonId);

        if(data.free_able == 1)
        {
            if(info.enableGachaTime > TMonoSingleton<ClientTimeManager>.Instance.UtcTime)
            {
                TMonoSingleton<UIManager>.Instance.PopupController.DisplayAlertPopup(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_information"),
				    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("popup_desc_petgachacooltime"), null);
                return;
            }
        }

        CostType costType = (CostType)data.cost_type;
		double cost = data.cost_value;

        if(data.free_able == 1)
        {
            List<Pet> results = summonPets(data, info);
            info.enableGachaTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime.AddSeconds(data.free_cooltime);
            
            TMonoSingleton<UIManager>.Instance.PopupController.DisplayGachaResultPopup(results, summonId, selectedSummon);
            for(int i = 0;i < results.Count;i++)
            {
                TMonoSingleton<UserManager>.Instance.userPet.AddPet(results[i], true);
            }
        }
        else if(TMonoSingleton<UserManager>.Instance.IsEnoughCost(costType, cost))
        {
            List<Pet> results = summonPets(data, info);

            TMonoSingleton<UserManager>.Instance.AddCost(costType, -cost);

            DSGoogleAnalyticsV4Support.LogEvent(DSGoogleAnalyticsV4Support.GetConsumeCostCategory(costType), AnalyticsAction.Summon_Treasure, summonId.ToString(), cost);
            ConsumeCostData consumeCostData = new ConsumeCostData();
            consumeCostData.type = costType;
            consumeCostData.cost = -cost;
            consumeCostData.description = "유물 소환";
            consumeCostData.option = info != null ? info.storeSummonDataId.ToString() : string.Empty;
            TMonoSingleton<UserManager>.Instance.ChangeCost(consumeCostData);

            TMonoSingleton<UIManager>.Instance.PopupController.DisplayGachaResultPopup(results, summonId, selectedSummon);
            for(int i = 0;i < results.Count;i++)
            {
                TMonoSingleton<UserManager>.Instance.userPet.AddPet(results[i], true);
            }
        }
        else
        {
			if(costType == CostType.kCrystal)
			{
				TMonoSingleton<UIManager>.Instance.PopupController.DisplayNotEnoughCrystalPopup();
			}
			else
			{
				TooltipTextComponent.PlayCostNotEnoughMessage(costType);
			}
        }

        ClientSaveData.SaveTreasureStoreInfo(m_treasureStoreInfo);
        RefreshScrollView();
    }

    private List<Pet> summonPets(StoreSummonData data, DSClientData.StoreSummonInfo info)
    {
        List<Pet> results = new List<Pet>();

        if(data.bonus_count > 0)
        {
            RandomTableData randomData = TMonoSingleton<LogicDataManager>.Instance.RandomTableDataStorage.RandomTableDataDict[data.bonus_product];
            for(int i = 0;i < data.bonus_count;i++)
            {
                var resultData = RandomUtility.GenerateProbResult(randomData.probList);
                PetData petData = TMonoSingleton<LogicDataManager>.Instance.PetDataStorage.PetDataDict[resultData.option];
                Pet pet = new Pet(new DSClientData.PetGrowthInfo()
                {
                    instanceId = ClientSaveData.GetNextPetInstanceId(),
                    dataId = resultData.option,
                    grade = petData.base_grade,
                    petLevel = 1,
                    awaken = 0,
                    statLevel = 0,
                    reviveTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime
                });
                results.Add(pet);
            }
        }

        RandomTableData randomData2 = TMonoSingleton<LogicDataManager>.Instance.RandomTableDataStorage.RandomTableDataDict[data.product];
        for(int i = 0;i < data.count - data.bonus_count;i++)
        {
            var resultData = RandomUtility.GenerateProbResult(randomData2.probList);
            PetData petData = TMonoSingleton<LogicDataManager>.Instance.PetDataStorage.PetDataDict[resultData.option];
            Pet pet = new Pet(new DSClientData.PetGrowthInfo()
            {
                instanceId = ClientSaveData.GetNextPetInstanceId(),
                dataId = resultData.option,
                grade = petData.base_grade,
                petLevel = 1,
                awaken = 0,
                statLevel = 0,
                reviveTime = TMonoSingleton<ClientTimeManager>.Instance.UtcTime
            });
            results.Add(pet);
        }

        return results;
    }
}
