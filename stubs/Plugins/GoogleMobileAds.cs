// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): ads load on a later frame; a shown
// full-page ad opens and closes, a rewarded video plays to its end and rewards, each a frame apart.
using System;
using Plugins;

#pragma warning disable CS0067 // failure and leaving events: the stand-in's ads always load and are never clicked

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary> The stand-in SDK needs no setup before loading ads. </summary>
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize IABBanner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; }
    }

    /// <summary>
    /// Empty here, while the SDK's Reward carries a type and an amount.
    /// </summary>
    public class Reward : EventArgs
    {
    }

    /// <summary> A banner is visible once loaded until hidden, as AdMob's banners are. </summary>
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;
        private bool visible = true;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Runner.Later(() =>
            {
                Set(true, visible);
                AdScreen.Raise(this, OnAdLoaded);
            });
        }

        public void Show()
        {
            Set(loaded, true);
        }

        public void Hide()
        {
            Set(loaded, false);
        }

        private void Set(bool isLoaded, bool isVisible)
        {
            bool before = loaded && visible;
            loaded = isLoaded;
            visible = isVisible;
            if (before != (loaded && visible))
            {
                AdScreen.Banner(loaded && visible);
            }
        }
    }

    /// <summary> Shown once per load, as AdMob's interstitials are. </summary>
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Runner.Later(() =>
            {
                loaded = true;
                AdScreen.Raise(this, OnAdLoaded);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                AdScreen.Shown("interstitial");
                Runner.Later(() =>
                {
                    AdScreen.Raise(this, OnAdOpening);
                    Runner.Later(() => AdScreen.Raise(this, OnAdClosed));
                });
            }
        }
    }

    /// <summary> One shared rewarded video, shown once per load. </summary>
    public class RewardBasedVideoAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        private RewardBasedVideoAd()
        {
        }

        /// <summary>
        /// The request and the unit id are ignored here.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            Runner.Later(() =>
            {
                loaded = true;
                AdScreen.Raise(this, OnAdLoaded);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                AdScreen.Shown("rewarded video");
                Runner.Later(() =>
                {
                    AdScreen.Raise(this, OnAdOpening);
                    AdScreen.Raise(this, OnAdStarted);
                    Runner.Later(() =>
                    {
                        if (null != OnAdRewarded)
                        {
                            OnAdRewarded(this, new Reward());
                        }
                        AdScreen.Raise(this, OnAdClosed);
                    });
                });
            }
        }
    }
}
