using System;
using System.Linq;
using System.Text.RegularExpressions;
using DSCommon;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The purchase popups opened from the game scene's UI.
/// </summary>
public class PurchasePopupTests : IDisposable
{
    readonly GameScene m_scene = new GameScene();

    public void Dispose()
    {
        m_scene.Dispose();
    }

    [Fact]
    public void HealthBuffAdRewardAddsThePassiveAndStartsTheCooldown()
    {
        m_scene.Click("UIGame.OnClickHealthBuffButton");
        m_scene.Click("UIPurchaseHealthBuffPopup.OnClickButton1");

        Assert.Contains(m_scene.User.rewardPassiveInfoList.rewardPassiveInfoList, x => x.passiveId == 7002);
        Assert.Contains("You received the ad reward.", m_scene.Screen());
        Assert.NotEqual(string.Empty, Assert.Single(m_scene.Screen("m_textHealthBuffTimer")));

        m_scene.Click("UIAlertPopup.OkayButtonClicked");
        m_scene.Click("UIGame.OnClickHealthBuffButton");

        Assert.False(UnityEngine.Object.FindObjectOfType<UIPurchaseHealthBuffPopup>().GetComponentInChildren<Button>().enabled);
        Assert.Matches(new Regex("^(29:5[0-9]|30:00)$"), Assert.Single(m_scene.Screen("m_textButton1Timer")));
    }

    [Fact]
    public void AnEndedOfferIsRefusedWithItsMessage()
    {
        foreach (int id in new[] { 103, 104, 202, 203 })
        {
            LogicDataManager.Instance.StoreProductDataStorage.StoreProductDataDict[id].end_time = ClientTimeManager.Instance.UtcTime.AddDays(-1);
        }

        m_scene.Click("UIGame.OnClickHealthBuffButton");
        m_scene.Click("UIPurchaseHealthBuffPopup.OnClickButton1");
        Assert.Contains("You cannot buy any more of this item.", m_scene.Screen());
        m_scene.Click("UIAlertPopup.OkayButtonClicked");
        m_scene.Click("UIPurchaseHealthBuffPopup.CancelButtonClicked");

        m_scene.Click("UIGame.OnClickGameSpeedButton");
        foreach (string button in new[] { "OnClickButton1", "OnClickButton2", "OnClickButton3" })
        {
            m_scene.Click("UIPurchaseGameSpeedPopup." + button);
            Assert.Contains("You cannot buy any more of this item.", m_scene.Screen());
            m_scene.Click("UIAlertPopup.OkayButtonClicked");
        }
        Assert.Empty(m_scene.User.rewardPassiveInfoList.rewardPassiveInfoList);
    }

    [Fact]
    public void GameSpeedSellsForCrystalsAndForAnAdAfterConfirmingTheOwnedSpeed()
    {
        m_scene.User.AddCost(CostType.kCrystal, 100);

        m_scene.Click("UIGame.OnClickGameSpeedButton");
        m_scene.Click("UIPurchaseGameSpeedPopup.OnClickButton2");
        m_scene.Click("UISellPopup.OkayButtonClicked");

        Assert.Equal(new BigInteger(0), m_scene.User.Crystal);
        Assert.Contains(m_scene.User.rewardPassiveInfoList.rewardPassiveInfoList, x => x.passiveId == 790005);
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIPurchaseGameSpeedPopup>());

        m_scene.Click("UIGame.OnClickGameSpeedButton");
        m_scene.Click("UIPurchaseGameSpeedPopup.OnClickButton1");
        Assert.Contains("A game speed buff is already active. Buy anyway?", m_scene.Screen());
        m_scene.Click("UIAlertPopup.OkayButtonClicked");

        // The longer speed buff stays; the ad still counts as the offer's sale.
        Assert.Contains("You received the ad reward.", m_scene.Screen());
        Assert.Equal(1, ClientSaveData.LoadNormalStoreInfo().products.Single(x => x.storeProductDataId == 104).soldCount);
    }

    [Fact]
    public void PetWarTicketComesForAnAdWithACooldownAndForCrystals()
    {
        int tickets = m_scene.User.GetDungeonTicketInfo(DungeonType.kPet).current;
        m_scene.User.AddCost(CostType.kCrystal, 50);

        m_scene.Click("UIGame.OnClickPetWarTicketButton");
        m_scene.Click("UIPurchasePetWarTicketPopup.OnClickButton1");
        m_scene.Click("UIAlertPopup.OkayButtonClicked");

        Assert.Equal(tickets + 1, m_scene.User.GetDungeonTicketInfo(DungeonType.kPet).current);
        Assert.InRange((ClientSaveData.LoadPetWarTicketADDelayTime().lastDisplayingTime - ClientTimeManager.Instance.UtcTime).TotalSeconds, 590, 600);

        m_scene.Click("UIGame.OnClickPetWarTicketButton");
        m_scene.Click("UIPurchasePetWarTicketPopup.OnClickButton2");
        m_scene.Click("UISellPopup.OkayButtonClicked");

        Assert.Equal(tickets + 2, m_scene.User.GetDungeonTicketInfo(DungeonType.kPet).current);
        Assert.Equal(new BigInteger(0), m_scene.User.Crystal);
        Assert.Contains(string.Format("{0}/5", tickets + 2), m_scene.Screen("m_competitionView"));
    }

    [Fact]
    public void RankingRewardDetailDrawsARowPerTier()
    {
        m_scene.Click("UIGame.OnClickRankingRewardDetailButton");

        Assert.Equal(new[] { "Ranking rewards", "", "~1", "500", "~10", "200" }, m_scene.Screen("UIRankingRewardDetailPopup"));
    }
}
