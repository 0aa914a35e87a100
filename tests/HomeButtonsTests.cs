/*
 * End-to-end checks of the home window's buttons, run against a separate player process.
 * PlayerRun.Start or PlayerRun.Run launches a scene with a prefs file, and the file can be seeded
 * with JSON first. Commands such as wait, tap, down, up and back go in as text lines, and screen
 * dumps and log lines come back for regex matching. After a session is disposed, the prefs file is
 * read back to check what was saved, and a second run on the same file checks that settings
 * persist across launches.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class HomeButtonsTests
    {
        /// <summary> The hand to tap against the lowest comet on screen: the one that beats it, or one that loses. </summary>
        static string Hand(string screen, bool win)
        {
            // Only the first comet listed by ScreenComet.On is used. If no comet is on screen, the
            // indexer throws and the test fails.
            return "tap " + ScreenComet.On(screen)[0].Press(win);
        }

        [Fact]
        public void SkinCollectionBuysPicksAndPlayUsesTheSkinsInUse()
        {
            string prefs = PlayerRun.NewPrefs();
            // The seeded prefs hold 500 stars, and every later star check is traced from them. The
            // wait 6 that follows gives the home window time to appear before the tap.
            File.WriteAllText(prefs, "{\"Star\": 500, \"Play\": 10, \"Score\": 5000}");
            using PlayerSession s = PlayerRun.Start("Game", prefs);
            string screen = s.Send("wait 6\ntap UIWindow_GameHome/SkinCollect\nwait 1");
            // The starting collection shows 2 of the 9 skins owned.
            Assert.Matches("SkinCollect\\s+StarText\\s+Text \"500\"[\\s\\S]*AmountText\\s+Text \"2/9\"", screen);
            Assert.Matches("SpaceShip_Img_02\\s+PurchaseContainer\\s+PriceText\\s+Text \"300\"", screen);
            // The fill of 0.33 matches the 1/3 progress that the popup for slot 3 shows below.
            Assert.Matches("SpaceShip_Img_03\\s+GageBarContainer\\s+GageBarFill\\s+Image \\S+ fill 0.33", screen);

            screen = s.Send("tap UIComponent_SkinSlot#3\nwait 0.5");
            Assert.Matches("Text \"Play on 3 days\"[\\s\\S]*GageBarText\\s+Text \"1/3\"", screen);
            Assert.DoesNotContain("UIComponent_SkinPopup", s.Send("tap ConfirmContainer/OK\nwait 0.5"));
            // Slot 5's popup is closed with Cancel, which shows that OK and Cancel both dismiss
            // without buying.
            Assert.DoesNotContain("UIComponent_SkinPopup", s.Send("tap UIComponent_SkinSlot#5\nwait 0.5\ntap Cancel\nwait 0.5"));

            // Buying slot 2 costs its 300 stars: 500 becomes 200, the owned count rises from 2/9
            // to 3/9, and the new skin is put in use at once.
            screen = s.Send("tap UIComponent_SkinSlot#2\nwait 0.5\ntap Buy\nwait 0.5");
            Assert.Matches("SkinCollect\\s+StarText\\s+Text \"200\"[\\s\\S]*AmountText\\s+Text \"3/9\"", screen);
            Assert.Matches("SpaceShip_Img_02\\s+InUseSkin", screen);

            // With 200 stars, slot 5's purchase is refused, and the star count stays at 200.
            screen = s.Send("tap UIComponent_SkinSlot#5\nwait 0.5\ntap Buy\nwait 0.5");
            Assert.Matches("NotStarPanel\\s+Text \"Not enough stars.\"", screen);
            Assert.Matches("SkinCollect\\s+StarText\\s+Text \"200\"", screen);
            Assert.DoesNotContain("UIComponent_SkinPopup", s.Send("tap NotStarPanel/OK\nwait 0.5"));

            // On the laser tab, picking slot 6 puts that skin in use with no purchase, and the
            // owned count stays 3/9.
            screen = s.Send("tap Tabs/LaserBeam\nwait 0.2\ntap UIComponent_SkinSlot#6\nwait 0.2");
            Assert.Matches("AmountText\\s+Text \"3/9\"", screen);
            Assert.Matches("LaserBeam_Img_06\\s+InUseSkin", screen);

            // The interceptor in slot 2 takes the remaining 200 stars, which leaves 0.
            screen = s.Send("tap Tabs/Interceptor\nwait 0.2\ntap UIComponent_SkinSlot#2\nwait 0.5\ntap Buy\nwait 0.5");
            Assert.Matches("SkinCollect\\s+StarText\\s+Text \"0\"", screen);
            Assert.Matches("Interceptor_Img_02\\s+InUseSkin", screen);

            // The first back closes only the open popup, and the collection window stays. The
            // second back closes the collection window.
            screen = s.Send("tap UIComponent_SkinSlot#4\nwait 0.5\nback\nwait 0.5");
            Assert.Contains("UIWindow_SkinCollect", screen);
            Assert.DoesNotContain("UIComponent_SkinPopup", screen);
            Assert.DoesNotContain("UIWindow_SkinCollect", s.Send("back\nwait 0.5"));

            // A run shows the ship and interceptor skins from the start. The laser skin, its
            // explosion and its shot sound appear only once a correct hand is tapped.
            screen = s.Send("tap UIWindow_GameHome/Start\nwait 3.5");
            Assert.Contains("Sprite SpaceShip_Img_02", screen);
            Assert.Contains("Sprite Interceptor_Img_02", screen);
            screen = s.Send(Hand(screen, true));
            Assert.Contains("Sprite LaserBeam_Img_06", screen);
            Assert.Contains("Sprite Effect_Img_Comet_Explosion06_01", screen);
            Assert.Contains("audio SHOOTING_02", screen);
        }

        [Fact]
        public void SettingButtonsMuteMusicAndEffectsStopVibrationAndAreKept()
        {
            string prefs = PlayerRun.NewPrefs();
            using (PlayerSession s = PlayerRun.Start("Game", prefs))
            {
                // A losing hand is tapped against the first comet so that the vibration and the
                // wrong sound are produced while settings are still at their defaults.
                string screen = s.Send(Hand(s.Send("wait 6\ntap UIWindow_GameHome/Start\nwait 3.5"), false));
                Assert.Contains("vibrate 300 ms", screen);
                Assert.Contains("audio WRONG", screen);

                // After 12 s the run has ended, and Continue leads back home. The three toggles
                // are then tapped inside the opened option panel.
                screen = s.Send("wait 12\ntap UIWindow_GameResult/Continue\nwait 1\ntap UIWindow_GameHome/Option\n"
                    + "tap UIWindow_GameHome/BGM\ntap UIWindow_GameHome/SoundEffect\ntap UIWindow_GameHome/Vibration\nwait 0.5");
                Assert.Contains("UI_Img_Icon_OffBGM", screen);
                Assert.Contains("UI_Img_Icon_OffSE", screen);
                Assert.Contains("UI_Img_Icon_OffVibration", screen);
                Assert.DoesNotContain("audio BGM_INGAME", screen);

                // The option panel is closed before Start, and the same losing tap now produces no
                // vibration and no audio at all.
                screen = s.Send(Hand(s.Send("tap UIWindow_GameHome/Option\ntap UIWindow_GameHome/Start\nwait 3.5"), false));
                Assert.DoesNotContain("vibrate", screen);
                Assert.DoesNotContain("audio", screen);
            }
            // This read comes after the using block, once the session has been disposed, and it
            // checks that all three settings were saved as 0.
            Assert.Matches("\"BGM\": 0[\\s\\S]*\"SoundEffect\": 0[\\s\\S]*\"Vibration\": 0", File.ReadAllText(prefs));

            // After a restart the saved settings hold from the home window on.
            string again = PlayerRun.Run("wait 6\nscreen\ntap UIWindow_GameHome/Option\nwait 0.5\nscreen\n", "Game", prefs);
            Assert.DoesNotContain("audio", again);
            Assert.Contains("UI_Img_Icon_OffBGM", PlayerRun.LastScreen(again));
        }

        [Fact]
        public void GiftBoxDueGivesItsOwnStarsAndStartsTheNextStep()
        {
            string prefs = PlayerRun.NewPrefs();
            // Gift step 1 with an open time of "0" makes the box due at launch, and 5 stars start
            // the count.
            File.WriteAllText(prefs, "{\"GiftBoxStep\": 1, \"GiftBoxOpenTime\": \"0\", \"Star\": 5}");
            string output = PlayerRun.Run("wait 6\nscreen\ntap UIWindow_GameHome/GiftBox\nwait 1\nscreen\n", "Game", prefs);
            // Before the tap, the home window's gift icon shows the reward image.
            Assert.Matches("GiftBox\\s+Button\\s+Icon\\s+Image UI_Img_Icon_GiftBox_Reward\\s+NoAds", output);
            // Step 1's box gives its own 10 stars, then step 2 counts down its 300 s.
            string screen = PlayerRun.LastScreen(output);
            // 5 seeded stars plus step 1's 10 stars give 15.
            Assert.Matches("StarText\\s+Text \"15\"", screen);
            // The countdown shows 4 or 5 minutes left, since part of the 300 s may have passed
            // before the dump.
            Assert.Matches("Image UI_Img_Icon_GiftBox\\s+RemainTime\\s+Text \"00:0[45]:\\d\\d\"", screen);

            // A fresh launch on the same prefs shows the same stars and a running countdown, so
            // both the reward and the next step's start time were saved.
            screen = PlayerRun.LastScreen(PlayerRun.Run("wait 6\nscreen\n", "Game", prefs));
            Assert.Matches("StarText\\s+Text \"15\"", screen);
            Assert.Matches("RemainTime\\s+Text \"00:0[45]:\\d\\d\"", screen);
        }

        [Fact]
        public void NoAdsPurchaseDeclinedChangesNothing()
        {
            string prefs = PlayerRun.NewPrefs();
            string output = PlayerRun.Run("wait 6\ntap UIWindow_GameHome/NoAds\nwait 1\nscreen\n", "Game", prefs);
            // The purchase is declined by default, and both the store's reason and the game's
            // failure message reach the log.
            Assert.Contains("store: purchase of p01.noad: payment declined", output);
            Assert.Contains("Product Purchased Failed", output);
            // After the failure the banner ad is still shown, and 0 is saved for SkipAds.
            Assert.Matches("NoAds[\\s\\S]*ad: banner \\(shown\\)", PlayerRun.LastScreen(output));
            Assert.Contains("\"SkipAds\": 0", File.ReadAllText(prefs));
        }

        [Fact]
        public void RankingAchievementAndFacebookButtonsOpenTheirScreens()
        {
            // Run is given no prefs file here. A run is played to its end first, so that a best
            // score of 0 from 1 game exists to report.
            string output = PlayerRun.Run("wait 6\ntap UIWindow_GameHome/Start\nwait 12\ntap UIWindow_GameResult/Continue\nwait 1\n"
                + "tap UIWindow_GameHome/Ranking\nwait 0.5\ntap UIWindow_GameHome/Achievement\nwait 0.5\ntap UIWindow_GameHome/Facebook\n");
            // The leaderboard report includes the id from GPGSIds and the best score of the
            // finished run.
            Assert.Contains("Play Games leaderboard " + GPGSIds.leaderboard_bestscore + ": best 0 of 1 reported (0)", output);
            Assert.Contains("Play Games achievements: none reported", output);
            Assert.Contains("OpenURL https://m.facebook.com/samplestudio", output);
        }
    }
}
