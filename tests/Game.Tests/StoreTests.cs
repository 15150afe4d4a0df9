/*
 * Tests the store view of a game scene by clicking its tabs and purchase buttons and checking the
 * drawn cells, the text on screen, the user's currencies and the saved store info. Each test seeds
 * the save or the user's currencies first, then drives the UI, so the view reads what was saved
 * before it draws. Some tests step the player loop once after an action before they count cells or
 * read the screen.
 */
using System;
using System.Linq;
using System.Reflection;
using DSClientData;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The stores of the game scene's store view, reached by its tabs.
/// </summary>
public class StoreTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own scene, disposed by
    /// Dispose below.
    /// </summary>
    readonly GameScene m_scene = new GameScene();

    public void Dispose()
    {
        m_scene.Dispose();
    }

    int cells<T>()
    {
        // Unity's GetComponentsInChildren leaves out inactive objects by default, so this counts
        // only the active cells of type T under the scene's UI.
        return m_scene.UI.GetComponentsInChildren<T>().Length;
    }

    [Fact]
    public void EachTabDrawsItsStoreCellsFromTheTablesAndTheSave()
    {
        // Product 101 is saved as sold twice, so its cell reads Buy(2/5) once the first tab is
        // drawn.
        ClientSaveData.SaveNormalStoreInfo(new NormalStoreInfo { products = { new StoreProductInfo { storeProductDataId = 101, soldCount = 2, lastPurchaseTime = ClientTimeManager.Instance.UtcTime } } });

        m_scene.Click("UIMainStoreView.Tab", "0");
        Assert.Equal(4, cells<UINormalStoreCell>());
        Assert.Contains("Buy(2/5)", m_scene.Screen("NormalStore Cell 0"));
        Assert.Equal(4, cells<UIItemStoreCell>());
        Assert.Equal(0, cells<UITreasureStoreCell>());

        m_scene.Click("UIMainStoreView.Tab", "1");
        Assert.Equal(2 + 2, cells<UITreasureStoreCell>());
        // Product 301 is saved as sold three times before tab 2 is drawn, and its cell shows that
        // count as a level out of 10.
        ClientSaveData.SaveBuffStoreInfo(new BuffStoreInfo { products = { new StoreProductInfo { storeProductDataId = 301, soldCount = 3 } } });
        m_scene.Click("UIMainStoreView.Tab", "2");
        Assert.Contains("Lv.3/<size=12>10</size>", m_scene.Screen("BuffStore Cell 0"));
        m_scene.Click("UIMainStoreView.Tab", "3");
        Assert.Equal(2, cells<UICrystalStoreCell>());
    }

    [Fact]
    public void APurchaseSpendsTheCostAndGivesTheReward()
    {
        // The purchase leaves 10 of the 60 crystals, so the product costs 50, and its reward is
        // 10000 gold.
        m_scene.User.AddCost(CostType.kCrystal, 60);

        m_scene.Click("UIMainStoreView.Tab", "1");
        m_scene.Click("UIItemStoreCell.OnClickPurchaseButton");
        m_scene.Click("UISellPopup.OkayButtonClicked");

        Assert.Equal(new BigInteger(10), m_scene.User.Crystal);
        Assert.Equal(new BigInteger(10000), m_scene.User.Gold);
    }

    [Fact]
    public void ItemStoreCellsShowAPetRewardAndABoostsWholeTimeLeft()
    {
        // The table entry is changed in place, so for the rest of the test product 204's reward is
        // 3 pets rather than its own type.
        var ticket = TMonoSingleton<LogicDataManager>.Instance.StoreProductDataStorage.StoreProductDataDict[204];
        ticket.type = (int)CostType.kPet;
        ticket.count = 3;
        m_scene.User.AddCost(CostType.kCrystal, 500);

        m_scene.UI.GetComponentsInChildren<UIItemStoreCell>()[2].OnClickPurchaseButton();
        m_scene.Click("UISellPopup.OkayButtonClicked");

        Assert.Equal("+3", Assert.Single(m_scene.Screen("ItemStore Cell 3/m_textDescription")));
        // A timer that starts at 167:59 is just under 168 hours, so the time left is shown in
        // whole hours rather than broken into days.
        Assert.StartsWith("167:59:", Assert.Single(m_scene.Screen("ItemStore Cell 2/m_textTimer")));
    }

    [Fact]
    public void StockRunsOutAndComesBackOnTheNextDayOrMonth()
    {
        var now = ClientTimeManager.Instance.UtcTime;
        // Product 204 is saved as sold three times just now, so the first item cell refuses
        // another purchase with the alert below.
        ClientSaveData.SaveItemStoreInfo(new ItemStoreInfo { products = { new StoreProductInfo { storeProductDataId = 204, soldCount = 3, lastPurchaseTime = now } } });
        // Five sales of product 101 with the last one a minute before today's reset count as
        // yesterday's, so the cell reads Buy(0/5).
        ClientSaveData.SaveNormalStoreInfo(new NormalStoreInfo { products = { new StoreProductInfo { storeProductDataId = 101, soldCount = 5, lastPurchaseTime = ClientTimeManager.Instance.TodayResetTime.AddMinutes(-1) } } });
        m_scene.User.AddCost(CostType.kCrystal, 1000);

        // The store view is initialized from the save, as when the game scene starts.
        m_scene.UI.GetMainStoreView().Initialize();
        PlayerLoop.Step(Frames.Step);
        m_scene.UI.GetComponentsInChildren<UIItemStoreCell>()[0].OnClickPurchaseButton();
        Assert.Contains("You cannot buy any more of this item.", m_scene.Screen());
        m_scene.Click("UIAlertPopup.OkayButtonClicked");

        m_scene.Click("UIMainStoreView.Tab", "0");
        Assert.Contains("Buy(0/5)", m_scene.Screen("NormalStore Cell 0"));

        // The last sale is a day before this month's reset, so the monthly count starts again at 0
        // of 3.
        ClientSaveData.SaveItemStoreInfo(new ItemStoreInfo { products = { new StoreProductInfo { storeProductDataId = 204, soldCount = 3, lastPurchaseTime = ClientTimeManager.Instance.CurrentMonthResetTime.AddDays(-1) } } });
        m_scene.UI.GetMainStoreView().Initialize();
        PlayerLoop.Step(Frames.Step);
        Assert.Contains("Buy(0/3)", m_scene.Screen("ItemStore Cell 0"));
    }

    [Fact]
    public void AShortCurrencyShowsItsMessage()
    {
        // The user has no gold here, so the purchase is refused and no buff store passive is
        // added.
        m_scene.Click("UIBuffStoreCell.OnClickPurchaseButton");

        Assert.Contains("Not enough Gold.", m_scene.Screen());
        Assert.Empty(m_scene.User.userPlayer.userPassive.GetPassives(PassiveOwnerType.kBuffStore));
    }

    [Fact]
    public void TreasureStoreSellsARelicForSoulStonesAndSummonsAPetForFree()
    {
        m_scene.User.AddCost(CostType.kSoulStone, 100);
        m_scene.Click("UIMainStoreView.Tab", "1");

        m_scene.UI.GetComponentsInChildren<UITreasureStoreCell>()[0].Select();
        // The relic costs all 100 soul stones, and once the player loop steps its cell is gone,
        // leaving 3 where tab 1 drew 4.
        Assert.Equal(new BigInteger(0), m_scene.User.SoulStone);
        Assert.Single(m_scene.User.userTreasure.treasures);
        PlayerLoop.Step(Frames.Step);
        Assert.Equal(3, cells<UITreasureStoreCell>());

        var freeSummon = m_scene.UI.GetComponentsInChildren<UITreasureStoreCell>()[1];
        freeSummon.Select();
        Assert.Single(m_scene.User.userPet.pets);
        // The free summon sets a cooldown end after the current time, and the next frame disables
        // the free button.
        Assert.True(ClientSaveData.LoadTreasureStoreInfo().summonProducts[0].enableGachaTime > ClientTimeManager.Instance.UtcTime);
        PlayerLoop.Step(Frames.Step);
        var freeButton = freeSummon.transform.Find("m_freeButton").GetComponent<Button>();
        Assert.False(freeButton.interactable);

        // Drawn again once the cooldown is over, the free button is enabled.
        typeof(ClientTimeManager).GetField("m_serverTimeDifference", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ClientTimeManager.Instance, TimeSpan.FromHours(5));
        // A five-hour server time difference is enough to put the cooldown's end in the past, and
        // RefreshView redraws the button from it.
        m_scene.UI.GetMainStoreView().RefreshView();
        Assert.True(freeButton.interactable);
    }
}
