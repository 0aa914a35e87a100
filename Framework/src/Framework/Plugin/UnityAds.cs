/*
 * Shows Unity Ads placements for a skippable video and a rewarded video. Initialize starts the
 * service for Google Play only, in test mode. Both show methods check readiness first and send the
 * result to one shared callback. That callback reads the OnRewardedAd field to decide whether a
 * finished ad pays a reward.
 */
using Framework.Core;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Framework.Plugin
{
    public class UnityAds
    {

        //---------------------------------------------
        // singleton
        private static UnityAds _instance = null;
        /// <summary>
        /// The first access creates the object; every later access returns the same one.
        /// </summary>
        public static UnityAds Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UnityAds();
                }
                return _instance;
            }
        }

        //---------------------------------------------
        // variables
        private EventHandlerParam_Empty OnRewardedAd;
        private readonly string AppleAppStoreGameID = "YOUR_APPLE_GAME_ID";
        private readonly string GooglePlayStoreGameID = "YOUR_GOOGLE_PLAY_GAME_ID";
        /// <summary>
        /// Placement names passed to IsReady and Show; each must match a placement set up for the
        /// game.
        /// </summary>
        private readonly string SkipVideoAdID = "video";
        private readonly string RewardVideoAdID = "rewardedVideo";


        //---------------------------------------------
        // initialize
        public void Initialize()
        {
            // The second argument true turns on test mode.
            Advertisement.Initialize(GooglePlayStoreGameID, true);
        }


        //---------------------------------------------
        // APIs

        public bool ShowSkipVideoAd()
        {
            // When the placement isn't ready, nothing is shown and the stored handler is left
            // unchanged.
            if(Advertisement.IsReady(SkipVideoAdID) == true)
            {
                OnRewardedAd = null;
                var options = new ShowOptions { resultCallback = ShowResult };
                Advertisement.Show(SkipVideoAdID, options);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false without storing handler, so a handler from an earlier show stays in the
        /// field.
        /// </summary>
        public bool ShowRewardVideoAd(EventHandlerParam_Empty handler)
        {
            if (Advertisement.IsReady(RewardVideoAdID) == true)
            {
                var options = new ShowOptions { resultCallback = ShowResult };
                Advertisement.Show(RewardVideoAdID, options);
                OnRewardedAd = handler;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only Finished runs OnRewardedAd. The skippable video uses this callback too and clears
        /// the handler first, so it never runs a reward.
        /// </summary>
        private void ShowResult(ShowResult result)
        {
            switch (result)
            {
                case UnityEngine.Advertisements.ShowResult.Finished:
                    // Null unless the last ad shown was a rewarded video.
                    if(OnRewardedAd != null)
                        OnRewardedAd();
                    break;

                case UnityEngine.Advertisements.ShowResult.Skipped:
                    // Skipped or failed results only log; no reward runs for either.
                    Debug.LogWarning("Unity Ads Skipped");
                    break;

                case UnityEngine.Advertisements.ShowResult.Failed:
                    Debug.LogWarning("Unity Ads Failed");
                    break;
            }
        }
    }
}
