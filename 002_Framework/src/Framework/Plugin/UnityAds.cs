using Framework.Core;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Framework.Plugin
{
    /// <summary>
    /// Two Unity Ads placements, a skippable video and a rewarded video, both reporting through
    /// ShowResult.
    /// </summary>
    public class UnityAds
    {

        //---------------------------------------------
        // singleton
        private static UnityAds _instance = null;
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
        private readonly string SkiplVideoAdId = "video";
        private readonly string RewardVideoAdID = "rewardedVideo";


        //---------------------------------------------
        // initialize
        public void Initialize()
        {
            // Always uses the Google Play game ID. The second argument, true, turns on test mode.
            Advertisement.Initialize(GooglePlayStoreGameID, true);
        }


        //---------------------------------------------
        // APIs

        public bool ShowSkilpVideoAd()
        {
            if(Advertisement.IsReady(SkiplVideoAdId) == true)
            {
                var options = new ShowOptions { resultCallback = ShowResult };
                Advertisement.Show(SkiplVideoAdId, options);
                return true;
            }
            return false;
        }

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
        /// Only Finished runs OnRewardedAd. The skippable video uses this callback too, so when it
        /// finishes, the handler from the last ShowRewardVideoAd call runs again.
        /// </summary>
        private void ShowResult(ShowResult result)
        {
            switch (result)
            {
                case UnityEngine.Advertisements.ShowResult.Finished:
                    // Null until ShowRewardVideoAd has succeeded once.
                    if(OnRewardedAd != null)
                        OnRewardedAd();
                    break;

                case UnityEngine.Advertisements.ShowResult.Skipped:
                    Debug.LogWarning("Unity Ads Skipped");
                    break;

                case UnityEngine.Advertisements.ShowResult.Failed:
                    Debug.LogWarning("Unity Ads Failed");
                    break;
            }
        }
    }
}
