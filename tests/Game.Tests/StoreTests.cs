using System;
using System.Linq;
using DSClientData;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

/// <summary>
/// The stores of the game scene's store view, reached by its tabs.
/// </summary>
public class StoreTests : IDisposable
{
    readonly GameScene m_scene = new GameScene();

    public void Dispose()
    {
        m_scene.Dispose();
    }

    int cells<T>()
    {
        return m_scene.UI.GetComponentsInChildren<T>().Length;
    }

    [Fact]
    public void EachTabDrawsItsStoreCellsFromTheTablesAndTheSave()
    {
        ClientSaveData.SaveNormalStoreInfo(new NormalStoreInfo { products = { new StoreProductInfo { storeProductDataId = 101, soldCount = 2, lastPurchaseTime = ClientTimeManager.Instance.UtcTime } } });

        m_scene.Click("UIMainStoreView.Tab", "0");
        Assert.Equal(4, cells<UINormalStoreCell>());
        Assert.Contains("Buy(2/5)", m_scene.Screen("NormalStore Cell 0"));

        m_scene.Click("UIMainStoreView.Tab", "1");
        Assert.Equal(4, cells<UIItemStoreCell>());
        m_scene.Click("UIMainStoreView.Tab", "2");
        Assert.Equal(2 + 2, cells<UITreasureStoreCell>());
        m_scene.Click("UIMainStoreView.Tab", "3");
        Assert.Equal(2, cells<UICrystalStoreCell>());
        Assert.Equal(2, cells<UIBuffStoreCell>());
    }

    [Fact]
    public void APurchaseSpendsTheCostAndGivesTheReward()
    {
        m_scene.User.AddCost(CostType.kCrystal, 60);

        m_scene.Click("UIMainStoreView.Tab", "1");
        m_scene.Click("UIItemStoreCell.OnClickPurchaseButton");
        m_scene.Click("UISellPopup.OkayButtonClicked");

        Assert.Equal(new BigInteger(10), m_scene.User.Crystal);
        Assert.Equal(new BigInteger(10000), m_scene.User.Gold);
    }

    [Fact]
    public void StockRunsOutAndComesBackOnTheNextDayOrMonth()
    {
        var now = ClientTimeManager.Instance.UtcTime;
        ClientSaveData.SaveItemStoreInfo(new ItemStoreInfo { products = { new StoreProductInfo { storeProductDataId = 204, soldCount = 3, lastPurchaseTime = now } } });
        ClientSaveData.SaveNormalStoreInfo(new NormalStoreInfo { products = { new StoreProductInfo { storeProductDataId = 101, soldCount = 5, lastPurchaseTime = ClientTimeManager.Instance.TodayResetTime.AddMinutes(-1) } } });
        m_scene.User.AddCost(CostType.kCrystal, 1000);

        m_scene.Click("UIMainStoreView.Tab", "1");
        m_scene.UI.GetComponentsInChildren<UIItemStoreCell>()[0].OnClickPurchaseButton();
        Assert.Contains("You cannot buy any more of this item.", m_scene.Screen());
        m_scene.Click("UIAlertPopup.OkayButtonClicked");

        m_scene.Click("UIMainStoreView.Tab", "0");
        Assert.Contains("Buy(0/5)", m_scene.Screen("NormalStore Cell 0"));

        ClientSaveData.SaveItemStoreInfo(new ItemStoreInfo { products = { new StoreProductInfo { storeProductDataId = 204, soldCount = 3, lastPurchaseTime = ClientTimeManager.Instance.CurrentMonthResetTime.AddDays(-1) } } });
        m_scene.Click("UIMainStoreView.Tab", "1");
        Assert.Contains("Buy(0/3)", m_scene.Screen("ItemStore Cell 0"));
    }

    [Fact]
    public void AShortCurrencyShowsItsMessage()
    {
        m_scene.Click("UIBuffStoreCell.OnClickPurchaseButton");

        Assert.Contains("Not enough Gold.", m_scene.Screen());
        Assert.Empty(m_scene.User.userPlayer.userPassive.GetPassives(PassiveOwnerType.kBuffStore));
    }

    [Fact]
    public void TreasureStoreSellsARelicForSoulStonesAndSummonsAPetForFree()
    {
        m_scene.User.AddCost(CostType.kSoulStone, 100);
        m_scene.Click("UIMainStoreView.Tab", "2");

        m_scene.UI.GetComponentsInChildren<UITreasureStoreCell>()[0].Select();
        Assert.Equal(new BigInteger(0), m_scene.User.SoulStone);
        Assert.Single(m_scene.User.userTreasure.treasures);
        PlayerLoop.Step(Frames.Step);
        Assert.Equal(3, cells<UITreasureStoreCell>());

        m_scene.UI.GetComponentsInChildren<UITreasureStoreCell>()[1].Select();
        Assert.Single(m_scene.User.userPet.pets);
        Assert.True(ClientSaveData.LoadTreasureStoreInfo().summonProducts[0].enableGachaTime > ClientTimeManager.Instance.UtcTime);
    }
}
