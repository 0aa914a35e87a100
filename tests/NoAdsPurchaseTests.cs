using System.Threading;
using Framework.Core;
using Framework.Plugin;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary> Runs the engine in this process (its state is static), so nothing else runs beside it. </summary>
    [CollectionDefinition("In-process engine", DisableParallelization = true)]
    public class InProcessEngine
    {
    }

    [Collection("In-process engine")]
    public class NoAdsPurchaseTests
    {
        internal static void Run(double seconds)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                StandInEngine.Frame();
            }
        }

        internal static void Tap(string path)
        {
            GameObject target = StandInEngine.FindActive(path);
            Assert.NotNull(target);
            // UIButton drops a click that comes within 0.1 s of wall-clock time after the last one.
            Thread.Sleep(120);
            StandInEngine.PointerDown(target);
            StandInEngine.PointerUp(target);
            StandInEngine.Click(target);
            Run(0.5);
        }

        /// <summary>
        /// A fresh launch of the Game scene: new prefs, and as in a new process, signed out of Play
        /// Games with the singletons of an earlier launch in this process released.
        /// </summary>
        internal static void LaunchGame()
        {
            StandInEngine.UsePrefsFile(PlayerRun.NewPrefs());
            StandInEngine.SceneBuilder = Player.Scenes.Build;
            AppMarketAuth.Instance.SignOutFromAppMarket();
            SingletonDataFinalizer.ReleaseAllSingleton();
            StandInEngine.StartScene("Game");
        }

        [Fact]
        public void PaidNoAdsKeepsSkipAdsHidesTheButtonAndStopsTheAds()
        {
            LaunchGame();
            Run(66); // home, with the full-page ad due (60 s) on the next continue
            StandInStore.PayForTests = true;
            try
            {
                Tap("UIWindow_GameHome/NoAds");
            }
            finally
            {
                StandInStore.PayForTests = false;
            }
            Assert.Equal(1, PlayerPrefs.GetInt("SkipAds"));
            Assert.Null(StandInEngine.FindActive("UIWindow_GameHome/NoAds"));

            Tap("UIWindow_GameHome/Start");
            Run(12); // the comets reach the ship
            Tap("UIWindow_GameResult/Continue");
            string screen = string.Join("\n", StandInScreen.Lines());
            Assert.Contains("UIWindow_GameHome", screen);
            Assert.DoesNotContain("ad: banner (shown)", screen);
            Assert.DoesNotContain("interstitial", screen);
            StandInEngine.Quit();
        }
    }
}
