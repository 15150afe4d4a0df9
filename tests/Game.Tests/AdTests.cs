/*
 * Drives ADManager inside a GameScene: rewarded videos paid by a skip ticket or by watching, a
 * video that fails to load, client pushes kept by type, and the bottom banner during a purchase
 * popup. Some steps reach private state by reflection, and each test that detaches or adds a
 * handler on the shared RewardBasedVideoAd.Instance puts it back before it ends.
 */
using System;
using PelbeLor.Library;
using Xunit;

/// <summary>
/// ADManager's rewarded video in the game scene.
/// </summary>
public class AdTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new AdTests for each test, so each one gets its own GameScene, which Dispose
    /// tears down.
    /// </summary>
    readonly GameScene m_scene = new GameScene();

    public void Dispose()
    {
        m_scene.Dispose();
    }

    [Fact]
    public void ASkipTicketRewardsAtOnceAndWithoutOneTheVideoPlays()
    {
        var results = new System.Collections.Generic.List<string>();
        // One ticket: the first request spends it and reports rewarded by ticket, the second finds
        // none and plays the video, reported as rewarded but not by ticket.
        m_scene.User.AddCost(CostType.kSkipADTicket, 1);

        ADManager.Instance.ShowRewardVideo((rewarded, byTicket) => results.Add(rewarded + "/" + byTicket));
        ADManager.Instance.ShowRewardVideo((rewarded, byTicket) => results.Add(rewarded + "/" + byTicket));

        Assert.Equal(new[] { "True/True", "True/False" }, results);
        Assert.Equal(new BigInteger(0), m_scene.User.GetCurrentCost(CostType.kSkipADTicket));
    }

    [Fact]
    public void AVideoClosedBeforeItsRewardDoesNotEndTheNextVideoEarly()
    {
        // A close with no reward comes first; the asserts then require the next video's reward
        // event before its result, so that stray close must not end the request.
        ADManager.Instance.HandleRewardBasedVideoClosed(null, EventArgs.Empty);
        var events = new System.Collections.Generic.List<string>();
        EventHandler<GoogleMobileAds.Api.Reward> onRewarded = (sender, reward) => events.Add("rewarded");
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdRewarded += onRewarded;

        ADManager.Instance.ShowRewardVideo((rewarded, byTicket) => events.Add("result " + rewarded));
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.OnAdRewarded -= onRewarded;

        Assert.Equal(new[] { "rewarded", "result True" }, events);
    }

    [Fact]
    public void AVideoThatFailsToLoadEndsItsRequestUnrewarded()
    {
        var video = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
        var results = new System.Collections.Generic.List<string>();
        video.OnAdLoaded -= ADManager.Instance.HandleRewardBasedVideoLoaded;
        // With the loaded handler detached and the private m_loaded forced false by reflection, no
        // loaded video can serve the request, and the failure reported below must end it as
        // False/False.
        typeof(GoogleMobileAds.Api.RewardBasedVideoAd).GetField("m_loaded", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(video, false);
        ADManager.Instance.ShowRewardVideo((rewarded, byTicket) => results.Add(rewarded + "/" + byTicket));
        video.OnAdLoaded += ADManager.Instance.HandleRewardBasedVideoLoaded;

        ADManager.Instance.HandleRewardBasedVideoFailedToLoad(video, new GoogleMobileAds.Api.AdFailedToLoadEventArgs { Message = "No fill" });

        Assert.Equal(new[] { "False/False" }, results);
    }

    [Fact]
    public void AClientPushIsScheduledAndCancelledByItsType()
    {
        var pushes = IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.ClientPushes;

        ADManager.Instance.SetClientPush(3600, "Your pets are rested.", ADManager.PushType.B, true);
        Assert.Equal("Your pets are rested.", pushes[(int)ADManager.PushType.B]);

        ADManager.Instance.CancelClientPush(ADManager.PushType.B);
        Assert.False(pushes.ContainsKey((int)ADManager.PushType.B));
    }

    [Fact]
    public void TheBottomBannerShowsWhileAPurchasePopupIsOpen()
    {
        var banner = (GoogleMobileAds.Api.BannerView)typeof(ADManager).GetField("bottomBanner", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ADManager.Instance);
        Assert.False(banner.IsShown);

        m_scene.Click("UIGame.OnClickHealthBuffButton");
        Assert.True(banner.IsShown);

        m_scene.Click("UIPurchaseHealthBuffPopup.CancelButtonClicked");
        Assert.False(banner.IsShown);
    }
}
