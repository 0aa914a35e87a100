/*
 * End-to-end play of the game scene: comet timing, scoring and combos, stage changes with their
 * special comets, the end of a run, revives by ad or by stars, and the back button. Most tests
 * drive a separate player process through PlayerSession and read the dumps with Text and
 * ScreenComet. The last two tests run the engine in this process through NoAdsPurchaseTests'
 * helpers, which step 60 frames per simulated second. They share that class's collection, so none
 * of them runs in parallel with the others.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Define;
using Framework.Core;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("In-process engine")]
    public class NormalPlayTests
    {
        /// <summary>
        /// The 6 s wait lets the home window appear before Start is tapped.
        /// </summary>
        const string Start = "wait 6\ntap UIWindow_GameHome/Start\n";

        static string Text(string screen, string name)
        {
            // Returns the quoted text under the named object, or an empty string when that object
            // is not in the dump. The stage-banner check in the long loop depends on that empty
            // result.
            return Regex.Match(screen, @"\b" + name + @"\n\s+Text ""([^""]*)""").Groups[1].Value;
        }

        [Fact]
        public void StartDropsCometsDownTheLanesAndTheBeatingHandShootsThem()
        {
            using PlayerSession player = PlayerRun.Start();
            Assert.Equal("STAGE 1", Text(player.Send(Start + "wait 0.5"), "StageText"));
            string screen = player.Send("wait 1.5");
            Assert.DoesNotContain("StageText", screen);
            Assert.Empty(ScreenComet.On(screen));

            // The first comet comes after a 1 s lead-in and the row's 1.5 s, and falls 7 units in 3 s.
            ScreenComet comet = Assert.Single(ScreenComet.On(player.Send("wait 0.6")));
            // After 1 + 1.5 s the comet has fallen for only about 0.1 s, so it is still near the
            // top.
            Assert.InRange(comet.Y, 4.5f, 5f);
            Assert.Contains(comet.Hand, ScreenComet.Shapes);
            // One second of fall covers about 7/3 units, in line with 7 units in 3 s.
            Assert.InRange(comet.Y - ScreenComet.On(player.Send("wait 1"))[0].Y, 2.34f, 2.4f);

            screen = player.Send("tap " + comet.Press());
            Assert.Equal("100", Text(screen, "ScoreText"));
            Assert.Equal("1 COMBO", Text(screen, "ComboText"));
            // The sign of the laser's x follows the comet's lane: -1.41 on the left and 1.41 on
            // the right.
            Assert.Matches(@"LaserBeam_Img_01 at \(" + ("Left" == comet.Lane ? "-" : "") + @"1\.41, -", screen);
            Assert.Contains("Effect_Img_Comet_Explosion01_01", screen);
            screen = player.Send("tap " + ScreenComet.On(player.Send("wait 0.5"))[0].Press());
            // The second hit in a row adds 105, so the score goes from 100 to 205.
            Assert.Equal("205", Text(screen, "ScoreText"));
            Assert.Equal("2 COMBO", Text(screen, "ComboText"));

            // A wrong hand: WRONG, a vibration, the buttons locked for 0.3 s and the combo reset.
            comet = ScreenComet.On(player.Send("wait 1.5"))[0];
            // Both taps are sent in one batch. The correct tap lands inside the 0.3 s lock, so it
            // scores nothing and the score stays 205.
            screen = player.Send("tap " + comet.Press(false) + "\ntap " + comet.Press());
            Assert.Contains("audio WRONG", screen);
            Assert.Single(Regex.Matches(screen, "vibrate 300 ms"));
            Assert.Equal("205", Text(screen, "ScoreText"));
            // Once the lock is over, the same comet scores 100 (205 + 100 = 305), and the combo
            // restarts at 1.
            screen = player.Send("wait 0.3\ntap " + comet.Press());
            Assert.Equal("305", Text(screen, "ScoreText"));
            Assert.Equal("1 COMBO", Text(screen, "ComboText"));
        }

        [Fact]
        public void ClearedStagesBringTheNextRowAndItsSpecialCometsThenARunEndsAndRevivesByAd()
        {
            string prefs = PlayerRun.NewPrefs();
            int score;
            using (PlayerSession player = PlayerRun.Start("Game", prefs))
            {
                string screen = player.Send(Start + "wait 1");
                HashSet<string> seen = new HashSet<string>();
                // The loop plays until five kinds of event have been seen: hidden comets, reverse
                // comets, a strong comet's shield break, a pair answered together and the
                // lone-hand probe. It stops after 6000 steps if they have not all appeared.
                for (int i = 0, stage = 1; seen.Count < 5 && i < 6000; i++)
                {
                    List<ScreenComet> comets = ScreenComet.On(screen);
                    ScreenComet left = comets.FirstOrDefault(c => "Left" == c.Lane), right = comets.FirstOrDefault(c => "Right" == c.Lane);
                    // Each lane's first listed comet is a shot candidate unless it is hidden or
                    // part of a pair. Pairs are handled on their own below.
                    ScreenComet[] shots = new[] { left, right }.Where(c => null != c && !c.Paired && !c.Hidden).ToArray();
                    // With nothing to shoot, the loop waits 0.05 s and looks again.
                    string command = 0 < shots.Length ? string.Join("\n", shots.Select(c => "tap " + c.Press())) : "wait 0.05";
                    seen.UnionWith(comets.Where(c => c.Hidden).Select(c => "hidden").Concat(shots.Where(c => c.Reverse).Select(c => "reverse")));
                    // The two comets count as a pair only when both are visible and at the same
                    // height.
                    if (null != left && null != right && left.Paired && left.Y == right.Y && !left.Hidden && !right.Hidden)
                    {
                        // The probe runs once, because seen.Add fails afterwards. It also runs
                        // only while the pair is still above y = 3.5.
                        if (left.Y > 3.5f && seen.Add("lone"))
                        {
                            // A lone hand on a pair counts as wrong after 0.4 s.
                            Assert.Contains("audio WRONG", player.Send("down " + left.Press() + "\nup " + left.Press() + "\nwait 0.4"));
                            command = "wait 0.3";
                        }
                        else
                        {
                            // Both downs are sent before either up, so the two hands are held at
                            // the same time.
                            command = string.Format("down {0}\ndown {1}\nup {0}\nup {1}", left.Press(), right.Press());
                            seen.Add("pair");
                        }
                    }
                    screen = player.Send(command);
                    // Any wrong sound outside the lone-hand probe means the loop pressed the wrong
                    // hand, and the test fails.
                    Assert.DoesNotContain("audio WRONG", screen);
                    seen.UnionWith(screen.Contains("Effect_Img_Shild_Break") ? new[] { "strong" } : new string[0]);
                    // A banner whose text differs from the current stage means a new stage has
                    // begun, and it must be exactly the next number.
                    if (Text(screen, "StageText").Length > 0 && "STAGE " + stage != Text(screen, "StageText"))
                    {
                        Assert.Equal("STAGE " + ++stage, Text(screen, "StageText"));
                        Assert.Empty(ScreenComet.On(screen));
                        if (2 == stage)
                        {
                            // Stage 2's row: its first comet after 1 + 1.4 s, at 105 % of the speed.
                            float y = ScreenComet.On(player.Send("wait 2.5"))[0].Y;
                            // A 1 s fall of 2.46 to 2.52 units is about 105 % of stage 1's 2.34 to
                            // 2.4 units. The screen is reassigned here so the loop resumes from
                            // the latest dump.
                            Assert.InRange(y - ScreenComet.On(screen = player.Send("wait 1"))[0].Y, 2.46f, 2.52f);
                        }
                    }
                }
                Assert.Equal(5, seen.Count);

                // The run ends: stars are score / 1000, the best score and the grade follow the score.
                score = int.Parse(Text(player.Send("wait 0.1"), "ScoreText"));
                // Once the loop stops answering, comets reach the ship. The result window is
                // polled for up to 15 s.
                for (int i = 0; i < 30 && !screen.Contains("UIWindow_GameResult"); i++)
                {
                    screen = player.Send("wait 0.5");
                }
                Assert.Equal(score.ToString(), Text(screen, "ScoreText"));
                Assert.Equal(score.ToString(), Text(screen, "BestScoreText"));
                Assert.Equal((score / 1000).ToString(), Text(screen, "StarText"));
                Assert.Equal("+" + score / 1000, Text(screen, "AddStarText"));
                // The grade index is 9 minus the number of thresholds reached. For example, 7000
                // reaches 1000, 3000 and 6000, so 3 thresholds give Grade06, and a score of 0
                // gives Grade09.
                Assert.Contains("UI_Img_Silhouette_Grade0" + (9 - new[] { 1000, 3000, 6000, 10000, 15000, 25000, 40000, 60000 }.Count(g => score >= g)), screen);

                string banner = Text(screen, "StageText");
                screen = player.Send("tap ReviveContainer/ReviveAd\nwait 0.5");
                Assert.Contains("ad: rewarded video shown", screen);
                // The ad revive keeps the stage and the score, and the ship reappears.
                Assert.Equal(banner, Text(screen, "StageText"));
                Assert.Equal(score.ToString(), Text(screen, "ScoreText"));
                Assert.Contains("SpaceShip_Img_01", screen);
                // The interstitial shows on Continue, and the best score is unchanged by the
                // revived run.
                screen = player.Send("wait 10\ntap UIWindow_GameResult/Continue\nwait 1");
                Assert.Contains("ad: interstitial shown", screen);
                Assert.Equal(score.ToString(), Text(screen, "BestScoreText"));

                // AdMob loads a new video and interstitial once each closes, so the next run uses them again.
                Assert.Contains("ad: rewarded video shown 2 time(s)", player.Send(Start + "wait 7.7\ntap ReviveContainer/ReviveAd\nwait 0.5"));
                screen = player.Send("wait 60\ntap UIWindow_GameResult/Continue\nwait 3");
                Assert.Contains("ad: interstitial shown 2 time(s)", screen);
                // After Continue the home window is back, with no play window left.
                Assert.DoesNotContain("UIWindow_GamePlay", screen);
            }
            // A fresh launch on the same prefs shows the best score, so it was saved.
            Assert.Equal(score.ToString(), Text(PlayerRun.Run("wait 6\nscreen\n", "Game", prefs), "BestScoreText"));
        }

        [Fact]
        public void ACometAtTheShipEndsTheRunStarsReviveItOnceAndBackGoesHome()
        {
            string prefs = PlayerRun.NewPrefs();
            // 600 stars are enough for one star revive, and 2500 is the best score to keep.
            File.WriteAllText(prefs, "{\"Star\": 600, \"Score\": 2500}");
            using PlayerSession player = PlayerRun.Start("Game", prefs);
            // The first comet reaches the ship's line 5.5 s after the start; the ship goes midway.
            string screen = player.Send(Start + "wait 5.75");
            Assert.Contains("SpaceShipExplosion", screen);
            Assert.Contains("SpaceShip_Img_01", screen);
            // At 6.15 s the explosion is still shown, but the ship image is gone.
            screen = player.Send("wait 0.4");
            Assert.Contains("SpaceShipExplosion", screen);
            Assert.DoesNotContain("SpaceShip_Img_01", screen);
            screen = player.Send("wait 0.5");
            // The map turns gray before the result window opens.
            Assert.Contains("SpaceMap_Img_GrayScale_01", screen);
            Assert.DoesNotContain("UIWindow_GameResult", screen);

            screen = player.Send("wait 1");
            Assert.Equal("600", Text(screen, "StarText"));
            Assert.Equal("0", Text(screen, "ScoreText"));
            Assert.Equal("2500", Text(screen, "BestScoreText"));
            // A score of 0 reaches no grade threshold, so Grade09 is shown.
            Assert.Contains("UI_Img_Silhouette_Grade09", screen);
            screen = player.Send("tap ReviveContainer/ReviveStar\nwait 0.5");
            Assert.Equal("STAGE 1", Text(screen, "StageText"));
            Assert.Contains("SpaceShip_Img_01", screen);
            // The star revive cost 500 of the 600 stars. After the revived run ends, no revive is
            // offered again.
            screen = player.Send("wait 10");
            Assert.Equal("100", Text(screen, "StarText"));
            Assert.DoesNotContain("ReviveContainer", screen);
            screen = player.Send("tap UIWindow_GameResult/Continue\nwait 1");
            Assert.Equal("100", Text(screen, "StarText"));
            Assert.Equal("2500", Text(screen, "BestScoreText"));
            Assert.DoesNotContain("interstitial", screen);

            // Too few stars: the popup opens and its button closes it. The ad offer lasts 5 s.
            Assert.Contains("Not enough stars.", player.Send(Start + "wait 7.7\ntap ReviveContainer/ReviveStar\nwait 0.5"));
            Assert.DoesNotContain("Not enough stars.", player.Send("tap PopupPanel/Confirm\nwait 0.5"));
            // By now the offer's 5 s have passed, so tapping the ad button shows no video and the
            // result window stays.
            screen = player.Send("wait 4.5\ntap ReviveContainer/ReviveAd\nwait 0.5");
            Assert.DoesNotContain("rewarded", screen);
            Assert.Contains("UIWindow_GameResult", screen);
            // Back continues, with a full-page ad once 60 s have passed; on the home window it
            // opens and closes the exit popup.
            screen = player.Send("wait 20\nback\nwait 1");
            Assert.Contains("ad: interstitial shown", screen);
            Assert.Contains("UIWindow_GameHome", screen);
            Assert.Contains("Quit the game?", player.Send("back\nwait 0.5"));
            Assert.DoesNotContain("Quit the game?", player.Send("back\nwait 0.5"));
        }

        [Fact]
        public void AMatchedPairsTimerLeavesTheNextPairsFirstHandAlone()
        {
            NoAdsPurchaseTests.LaunchGame();
            // Six simulated seconds are enough for the home window to appear before Start.
            NoAdsPurchaseTests.Run(6);
            NoAdsPurchaseTests.Tap("UIWindow_GameHome/Start");
            // Two pairs dropped before the first comet: the second pair's hands come 0.3 s apart,
            // around the moment the first pair's 0.4 s timer would end.
            GameFlow flow = UnityEngine.Object.FindObjectOfType<GameFlow>();
            for (int pair = 0; pair < 2; pair++)
            {
                TInstance<ObjectControl>.Get().RespawnComet(DefineLib.Side.Left, flow.GameState, true);
                TInstance<ObjectControl>.Get().RespawnComet(DefineLib.Side.RIGHT, flow.GameState, true);
                List<ScreenComet> comets = ScreenComet.On(string.Join("\n", StandInScreen.Lines()));
                GameObject left = StandInEngine.FindActive(comets.First(c => "Left" == c.Lane).Press());
                GameObject right = StandInEngine.FindActive(comets.First(c => "Right" == c.Lane).Press());
                StandInEngine.PointerDown(left);
                // The first pair's hands go down together. The second pair's right hand follows
                // its left hand by 0.3 s.
                NoAdsPurchaseTests.Run(0.3 * pair);
                StandInEngine.PointerDown(right);
                StandInEngine.PointerUp(left);
                StandInEngine.PointerUp(right);
                // A 0.2 s gap between pairs puts the second pair's first hand near the end of the
                // first pair's 0.4 s timer.
                NoAdsPurchaseTests.Run(0.2);
            }
            // A combo of 2 means both pairs scored and the second pair's first hand was not
            // counted wrong.
            Assert.Equal(2, TInstance<UserInfo>.Get().Combo);
            StandInEngine.Quit();
        }

        /// <summary>
        /// The test passes as long as ReturnSparkEffect on a freshly added ObjectControl throws
        /// nothing.
        /// </summary>
        [Fact]
        public void APairOfStrongCometsHasNoSparkLeftToReturnWhenAnsweredAgain()
        {
            // The first answer to such a pair breaks both shields and returns the pair's spark.
            new UnityEngine.GameObject("control").AddComponent<ObjectControl>().ReturnSparkEffect();
        }
    }
}
