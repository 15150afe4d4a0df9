// Stand-in for Google Mobile Ads' rewarded video: a load always succeeds, and showing a loaded video starts, rewards and closes it.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private bool m_loaded;

        public bool IsLoaded()
        {
            return m_loaded;
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            // Unlike the SDK, which loads over the network and raises its events later, this load
            // raises OnAdLoaded before it returns.
            m_loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!m_loaded)
            {
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad loaded" });
                return;
            }

            m_loaded = false;
            if (OnAdStarted != null)
                OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
