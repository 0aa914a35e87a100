// Stand-in for the ads' own views on the device's screen: logs each ad shown and gives the
// Player's `screen` the banner's state and the last full-page or rewarded ad shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Plugins
{
    internal static class AdScreen
    {
        private static bool banner;
        private static string last;
        private static readonly Dictionary<string, int> shown = new Dictionary<string, int>();

        static AdScreen()
        {
            StandInScreen.Overlays.Add(Lines);
        }

        internal static void Banner(bool visible)
        {
            banner = visible;
            Debug.Log(visible ? "ad: banner shown" : "ad: banner hidden");
        }

        internal static void Shown(string ad)
        {
            shown[ad] = shown.GetValueOrDefault(ad) + 1;
            last = ad;
            Debug.Log("ad: " + ad + " shown");
        }

        internal static void Raise(object sender, EventHandler<EventArgs> handler)
        {
            if (null != handler)
            {
                handler(sender, EventArgs.Empty);
            }
        }

        private static IEnumerable<string> Lines()
        {
            if (banner)
            {
                yield return "ad: banner (shown)";
            }
            if (null != last)
            {
                yield return "ad: " + last + " shown " + shown[last] + " time(s)";
            }
        }
    }
}
