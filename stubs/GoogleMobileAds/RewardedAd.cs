// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): start-up, ad requests and rewarded video ads.
// The ad network and the user are played by AdNetworkStandIn. (AdFailedToLoadEventArgs is defined in the
// game's own source, which this assembly cannot see; load failures carry AdErrorEventArgs.)
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>Starts the SDK.</summary>
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    /// <summary>Targeting data sent with a load; made by <see cref="Builder"/>.</summary>
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    /// <summary>The reward the user earned by watching an ad to the end.</summary>
    public class Reward : EventArgs
    {
    }

    /// <summary>Why an ad did not load.</summary>
    public class AdErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// A rewarded video ad unit: Load (OnAdFailedToLoad when none loads), then Show once: OnAdRewarded
    /// when watched to the end, OnAdClosed. Every callback comes in a later frame.
    /// </summary>
    public class RewardedAd
    {
        #region Fields
        private bool m_IsLoaded;
        #endregion

        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void Load(AdRequest request, string adUnitId)
        {
            AdNetworkStandIn.Post(() =>
            {
                if (AdNetworkStandIn.Answer == AdAnswer.Failed)
                {
                    m_IsLoaded = false;
                    Raise(OnAdFailedToLoad, new AdErrorEventArgs { Message = "No fill" });
                    return;
                }
                m_IsLoaded = true;
            });
        }

        public bool IsLoaded()
        {
            return m_IsLoaded;
        }

        /// <summary>Shows the loaded ad; does nothing when none is loaded. A shown ad is used up.</summary>
        public void Show()
        {
            if (!m_IsLoaded)
            {
                return;
            }
            m_IsLoaded = false;
            AdNetworkStandIn.Post(() =>
            {
                if (AdNetworkStandIn.Answer == AdAnswer.Rewarded)
                {
                    Raise(OnAdRewarded, new Reward());
                }
                Raise(OnAdClosed, EventArgs.Empty);
            });
        }

        private void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
