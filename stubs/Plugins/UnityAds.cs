// Stand-in for Unity Ads (UnityEngine.Advertisements): placements are ready a frame after
// Initialize, and a shown video is watched to its end, answering Finished on a later frame.
using System;
using Plugins;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool ready;

        public static void Initialize(string gameId, bool testMode)
        {
            Runner.Later(() => ready = true);
        }

        /// <summary> Every placement has its ad loaded once initialized. </summary>
        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            bool played = ready;
            if (played)
            {
                AdScreen.Shown("unity ads " + placementId);
            }
            Runner.Later(() =>
            {
                if (null != options && null != options.resultCallback)
                {
                    options.resultCallback(played ? ShowResult.Finished : ShowResult.Failed);
                }
            });
        }
    }
}
