/*
 * Wraps Google Mobile Ads for three formats that share one initialization. MobileAds.Initialize
 * runs before any load, and the Show methods dereference ad objects created only by the load
 * methods, so Initialize must come first. The banner is hidden as soon as it loads and appears
 * only through ShowBannerAd, guarded by isBannerAdLoaded. The interstitial and rewarded video show
 * methods return false when nothing is ready, so callers can fall back. A reward flows from
 * ShowRewardVideoAd, which stores the caller's handler, to the OnAdRewarded event, which invokes
 * it.
 */
using System;
using Framework.Core;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Framework.Plugin
{
    /// <summary>
    /// Requests one banner, one interstitial and one rewarded video from Initialize, and shows them
    /// on request; an interstitial or video is requested again once it closes.
    /// </summary>
    public class GoogleAdMob
    {

        //---------------------------------------------
        // singleton
        private static GoogleAdMob _instance = null;
        /// <summary>
        /// The object is created on first access; every later access returns the same one.
        /// </summary>
        public static GoogleAdMob Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new GoogleAdMob();
                }
                return _instance;
            }
        }

        //---------------------------------------------
        // variables
        private string AppID;
        private string BannerAdID;
        private string FullPageAdID;
        private string RewardVideoAdID;

        /// <summary>
        /// Stays false until OnAdLoaded fires and is never reset, so Show and Hide do nothing
        /// before the first load or after a failed one.
        /// </summary>
        private bool isBannerAdLoaded = false;

        private BannerView BannerAd;
        private InterstitialAd FullPageAd;
        private RewardBasedVideoAd RewardVideoAd;

        /// <summary>
        /// Replaced on each successful ShowRewardVideoAd and never cleared; only the latest handler
        /// is kept.
        /// </summary>
        private EventHandlerParam_Empty OnRewardedAd;

        //---------------------------------------------
        // initialize
        public void Initialize()
        {
            AppID = "YOUR_ADMOB_APP_ID";
            MobileAds.Initialize(AppID);

            // FullPageAd and RewardVideoAd stay null until these run, so ShowFullPageAd or
            // ShowRewardVideoAd before Initialize throws NullReferenceException.
            LoadBannerAd();
            LoadFullPageAd();
            LoadRewardVideoAd();
        }

        //---------------------------------------------
        // APIs
        public void ShowBannerAd()
        {
            // A call made before the banner loads is not queued; the caller must call again later.
            if(isBannerAdLoaded)
                BannerAd.Show();
        }

        public void HideBannerAd()
        {
            if (isBannerAdLoaded)
                BannerAd.Hide();
        }

        /// <summary>
        /// True only when an interstitial is ready; false leaves nothing shown and nothing pending.
        /// </summary>
        public bool ShowFullPageAd()
        {
            if (FullPageAd.IsLoaded())
            {
                FullPageAd.Show();
                return true;
            }
            else
                return false;
        }

        public bool ShowRewardVideoAd( EventHandlerParam_Empty handler )
        {
            if (RewardVideoAd.IsLoaded())
            {
                // Stored before Show so the rewarded event fired during playback finds this
                // caller's handler.
                OnRewardedAd = handler;
                RewardVideoAd.Show();
                return true;
            }
            else
                return false;
        }



        //---------------------------------------------
        // Ad contents method
        private void LoadBannerAd()
        {
            BannerAdID = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
            AdRequest request = new AdRequest.Builder().Build();

            // Anchored to the bottom of the screen at a fixed IAB banner size; OnBannerAdLoaded
            // hides it until ShowBannerAd is called.
            BannerAd = new BannerView(BannerAdID, AdSize.IABBanner, AdPosition.Bottom);

            BannerAd.LoadAd(request);
            BannerAd.OnAdLoaded += OnBannerAdLoaded;
            BannerAd.OnAdOpening += OnBannerAdOpening;
            BannerAd.OnAdClosed += OnBannerAdClosed;
            BannerAd.OnAdFailedToLoad += OnBannerAdFailedToLoad;
            BannerAd.OnAdLeavingApplication += OnBannerAdLeavingApplication;
            
        }

        private void LoadFullPageAd()
        {
            FullPageAdID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
            AdRequest request = new AdRequest.Builder().Build();
            // A new InterstitialAd is built on each load, so each one is shown once and its
            // handlers are attached to it alone.
            FullPageAd = new InterstitialAd(FullPageAdID);

            FullPageAd.OnAdLoaded += OnFullPageAdLoaded;
            FullPageAd.OnAdOpening += OnFullPageAdOpening;
            FullPageAd.OnAdClosed += OnFullPageAdClosed;
            FullPageAd.OnAdFailedToLoad += OnFullPageAdFailedToLoad;
            FullPageAd.OnAdLeavingApplication += OnFullPageAdLeavingApplication;
            // Handlers are attached before LoadAd so the loaded or failed events cannot arrive
            // unobserved.
            FullPageAd.LoadAd(request);
        }

        private void LoadRewardVideoAd()
        {
            RewardVideoAdID = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
            AdRequest request = new AdRequest.Builder().Build();
            // RewardBasedVideoAd.Instance is shared, so running this method twice would attach
            // every handler twice and run a reward handler twice; reloads therefore call LoadAd
            // directly.
            RewardVideoAd = RewardBasedVideoAd.Instance;

            RewardVideoAd.OnAdLoaded += OnRewardVideoAdLoaded;
            RewardVideoAd.OnAdOpening += OnRewardVideoAdOpening;
            RewardVideoAd.OnAdStarted += OnRewardVideoAdStarted;
            RewardVideoAd.OnAdClosed += OnRewardVideoAdClosed;
            RewardVideoAd.OnAdRewarded += OnRewardVideoAdRewarded;
            RewardVideoAd.OnAdFailedToLoad += OnRewardVideoAdFailedToLoad;
            RewardVideoAd.OnAdLeavingApplication += OnRewardVideoAdLeavingApplication;
            RewardVideoAd.LoadAd(request, RewardVideoAdID);
        }

        // banner ad event
        private void OnBannerAdLoaded(object sender, EventArgs e)
        {
            // Set before HideBannerAd, whose guard would otherwise skip the hide.
            isBannerAdLoaded = true;
            HideBannerAd();
        }

        private void OnBannerAdOpening(object sender, EventArgs e)
        {

        }

        private void OnBannerAdClosed(object sender, EventArgs e)
        {

        }

        private void OnBannerAdLeavingApplication(object sender, EventArgs e)
        {

        }

        private void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            // No new request follows a failure, so the banner stays unavailable until the app
            // restarts.
            Debug.LogError(e.Message);
        }


        // full page ad event
        private void OnFullPageAdLoaded(object sender, EventArgs e)
        {

        }

        private void OnFullPageAdOpening(object sender, EventArgs e)
        {

        }

        private void OnFullPageAdClosed(object sender, EventArgs e)
        {
            // An interstitial shows once, so a new one is loaded for the next request.
            LoadFullPageAd();
        }

        private void OnFullPageAdLeavingApplication(object sender, EventArgs e)
        {
       
        }

        private void OnFullPageAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            // With no load there is no close event, so no reload happens and ShowFullPageAd
            // returns false from then on.
            Debug.LogError(e.Message);
        }


        // reward video ad event
        private void OnRewardVideoAdLoaded(object sender, EventArgs e)
        {

        }

        private void OnRewardVideoAdOpening(object sender, EventArgs e)
        {
            
        }

        private void OnRewardVideoAdStarted(object sender, EventArgs e)
        {

        }

        private void OnRewardVideoAdClosed(object sender, EventArgs e)
        {
            // The shared video shows once a load; it is loaded again, its handlers already attached.
            RewardVideoAd.LoadAd(new AdRequest.Builder().Build(), RewardVideoAdID);
        }

        private void OnRewardVideoAdLeavingApplication(object sender, EventArgs e)
        {
            
        }

        private void OnRewardVideoAdRewarded(object sender, Reward reward)
        {
            // OnRewardedAd was stored by ShowRewardVideoAd just before the show, so the reward
            // goes to the caller of the latest show.
            OnRewardedAd();
        }

        private void OnRewardVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            // Nothing is retried here, so ShowRewardVideoAd keeps returning false after a failed
            // load.
            Debug.LogError(e.Message);
        }

    }

}
