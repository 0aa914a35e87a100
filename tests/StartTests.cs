/*
 * Runs the Player briefly and checks that its last printed screen is the home window, with loading
 * finished and music playing.
 */
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsOnTheHomeWindow()
        {
            string output = PlayerRun.Run("wait 5\nscreen\n");
            string screen = PlayerRun.LastScreen(output);

            Assert.Contains("UIWindow_GameHome", screen);
            Assert.DoesNotContain("UIWindow_GameLoading", screen);
            // Both scores read zero because Run starts the Player with a new prefs file.
            Assert.Matches("StarText\\s+Text \"0\"", screen);
            Assert.Matches("BestScoreText\\s+Text \"0\"", screen);
            Assert.Contains("NoAds", screen);
            Assert.Contains("audio BGM_INGAME", screen);
        }
    }
}
