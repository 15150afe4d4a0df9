/*
 * Shows Google Mobile Ads rewarded videos and a bottom banner, and schedules local push events.
 * ShowRewardVideo either spends one skip-ad ticket and answers at once, or stores the caller's
 * callback and shows a video, loading one first if none is ready. The SDK load, reward and close
 * handlers then share the stored callback and the isRewardGet, isClose and isRequest flags, so the
 * callback runs once whichever of reward and close arrives first. Initialize creates both the
 * banner and the video object, so it must run before the banner or video methods are used.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using SPASProtocol;
using SPASUnity;
using PelbeLor.Library;

public class ADManager : TMonoSingleton<ADManager>
{
    #region classVariables
    RewardBasedVideoAd rewardedVideoAd;
    BannerView bottomBanner;
    /// <summary>
    /// SetClientPush and CancelClientPush both pass the member's int value as the event id, so A is
    /// 0 and B is 1, and a push is cancelled with the member that scheduled it.
    /// </summary>
    public enum PushType
    {
        A,
        B,
        Count
    }

    readonly string appId = "ca-app-pub-0000000000000000~0000000000";
    readonly string rewardedVideoUnitId = "ca-app-pub-0000000000000000/0000000000";
    readonly string bannerUnitId = "ca-app-pub-0000000000000000/0000000000";
    /// <summary>
    /// Checked when a banner finishes loading: unless ShowBottomBanner was called after the last
    /// HideBottomBanner, the freshly loaded banner is hidden.
    /// </summary>
    bool autoShow = false;
    #endregion


    #region UnityCallback
    public override void Initialize()
    {
        InitBottomBanner();
        InitRewardedVideo();
    }
    #endregion


    #region Rewarded Video

    void setRewardedVideoAdEvents()
    {
        rewardedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    public void InitRewardedVideo()
    {
        MobileAds.Initialize(appId);
        rewardedVideoAd = RewardBasedVideoAd.Instance;
        setRewardedVideoAdEvents();
        RequestRewardBasedVideo();
    }

    void RequestRewardBasedVideo()
    {
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Request a rewarded video ad from the Google Mobile Ads SDK.
        rewardedVideoAd.LoadAd(request, rewardedVideoUnitId);
    }

    /// <summary>
    /// Shows only when ShowRewardVideo asked for a video that was not loaded yet; loads started
    /// after a close just wait. isRequest is not cleared here but by the close handler.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        if (isRequest == true)
        {
            ShowVideo();
        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failed load ends the wait for a requested video: its callback gets no reward. Hide the
        // indicator so the screen is not left blocked.
        if (isRequest == true)
        {
            isRequest = false;
            PlayResultAction();
        }
        if (UIIndicator.IsEnable() == true)
        {
            UIIndicator.Display(false);
        }
        if (null != SPASUnityManager.Instance)
        {
            SPASUnityManager.Instance.LogCustom("광고로드실패", args.Message, args.Message.ToString(), string.Empty, string.Empty, () => { }, error => { });

        }
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {

    }

    /// <summary>
    /// Close and reward can arrive in either order. If the reward came first, the callback runs now
    /// with true. Otherwise isClose records the close so that a later reward runs the callback. A
    /// new video is requested in both cases so the next show can start at once.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        isRequest = false;
        if (isRewardGet == true)
        {
            PlayResultAction();
        }
        else
        {
            isClose = true;

            if (UIIndicator.IsEnable() == true)
            {
                UIIndicator.Display(false);
            }
        }

        RequestRewardBasedVideo();
    }


    /// <summary>
    /// Reward before close only sets isRewardGet, and the close handler then runs the callback.
    /// Reward after close runs it here and clears isClose.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        isRewardGet = true;
        if (isClose == true)
        {
            PlayResultAction();
            isClose = false;
        }
        if (UIIndicator.IsEnable() == true)
        {
            UIIndicator.Display(false);
        }
    }

    public void ShowVideo()
    {
        rewardedVideoAd.Show();
    }

    /// <summary>
    /// Pressing the alert's button counts as an earned reward: isRewardGet is set and the stored
    /// callback runs with true.
    /// </summary>
    void displayFreeRewardGavePopup()
    {
        var callBack = new PopupViewDelegate();
        callBack.ButtonClicked += (idx) =>
        {
            isRewardGet = true;
            PlayResultAction();
        };
        UIManager.Instance.PopupController.DisplayAlertPopup(LogicDataManager.Instance.StringBagStorage.GetString("popup_title_ads_end"), LogicDataManager.Instance.StringBagStorage.GetString("popup_desc_ads_end"), callBack, false);
    }
    #endregion


    /// <summary>
    /// The callback runs at most once. It gets isRewardGet and false, and then the callback and the
    /// flag are cleared so that a late event does nothing. The screen is set never to sleep on
    /// every call, with or without a callback.
    /// </summary>
    void PlayResultAction()
    {
        if (m_rewardAction != null)
        {
            m_rewardAction(isRewardGet, false);
            m_rewardAction = null;
            isRewardGet = false;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }



    #region Banner
    public void InitBottomBanner()
    {
        bottomBanner = new BannerView(bannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        bottomBanner.OnAdLoaded += BottomBanner_OnAdLoaded;
        bottomBanner.LoadAd(new AdRequest.Builder().Build());
    }

    private void BottomBanner_OnAdLoaded(object sender, EventArgs e)
    {
        if (bottomBanner != null)
        {
            if (autoShow == false)
            {
                bottomBanner.Hide();
            }
        }
    }

    public void ShowBottomBanner()
    {
        autoShow = true;
        bottomBanner.Show();
    }

    public void HideBottomBanner()
    {
        autoShow = false;
        bottomBanner.Hide();
    }
    #endregion

    /// <summary>
    /// The first argument says whether the reward was earned. The second is true only when a
    /// skip-ad ticket was spent instead of a video.
    /// </summary>
    Action<bool, bool> m_rewardAction;
    bool isRewardGet = false;
    bool isClose = false;
    bool isRequest = false;
    public void ShowRewardVideo(Action<bool, bool> callBack, string description = "")
    {
        // Ticket path: AddCost with -1, an analytics event and a ChangeCost record, then the
        // callback runs at once with (true, true).
        if (UserManager.Instance.IsEnoughCost(CostType.kSkipADTicket, 1) == true)
        {
            UserManager.Instance.AddCost(CostType.kSkipADTicket, -1);
            DSGoogleAnalyticsV4Support.LogEvent(AnalyticsCategory.Consume_SkipADTicket, AnalyticsAction.ShowADVideo, string.Empty, 1);

            ConsumeCostData costData = new ConsumeCostData();
            costData.type = CostType.kSkipADTicket;
            costData.cost = -1;
            costData.description = "광고 시청";
            costData.option = description;
            UserManager.Instance.ChangeCost(costData);
            callBack(true, true);
            return;
        }
        else
        {
            m_rewardAction = callBack;
            // A close left over from a video closed before its reward must not count for this one.
            isClose = false;
            // A loaded video is shown now. Otherwise isRequest lets the load handler show it when
            // loading finishes, or lets the failure handler answer false.
            if (rewardedVideoAd.IsLoaded() == true)
            {
                isRequest = false;
                ShowVideo();
            }
            else
            {
                isRequest = true;
                RequestRewardBasedVideo();
            }
        }


    }

    public override void Destroy()
    {

    }

    public void SetClientPush(long second, string message, PushType eventID, bool show)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.setNormalClientPushEvent(second, message, (int)eventID, true);
    }

    public void CancelClientPush(PushType eventID)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.cancelClientPushEvent((int)eventID);
    }
}
