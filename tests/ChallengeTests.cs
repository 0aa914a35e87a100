/*
 * Drives the game through a PlayerSession and checks its screen dumps. Each Send passes script
 * lines ("wait", "tap", "back", "screen") and returns the dump as text. The tests assert on it
 * with regular expressions, using the On and Page helpers to read buttons and challenge pages. The
 * tests cover the challenge window's paging, the stage popup, a failed and a cleared stage, the
 * back key and the brain power window. Persistence is checked by seeding or reusing a prefs file
 * from PlayerRun.NewPrefs, then reading a second run on that same file.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class ChallengeTests
    {
        /// <summary>
        /// Opening script shared by the tests: six seconds of waiting, a tap on the home window's
        /// Challenge button, then one second for the window to open.
        /// </summary>
        const string Open = "wait 6\ntap UIWindow_GameHome/Challenge\nwait 1\n";

        /// <summary>
        /// Matches only when the node's name is followed by an indented Image line and then a
        /// Button line. The tests read false as that button not being shown. The name is spliced
        /// into the pattern unescaped, so it must be a plain name such as "Prev" or "Next".
        /// </summary>
        static bool On(string screen, string button)
        {
            return Regex.IsMatch(screen, button + @"\n\s+Image \S+\n\s+Button\n");
        }

        /// <summary>
        /// Returns the page's block from its name through the Title text and the ClearText text,
        /// for example Page_A with "Challenge A: Combo" and "0/9". With no match Regex.Match gives
        /// an empty Value, so any Contains check on it fails.
        /// </summary>
        static string Page(string screen, string page)
        {
            return Regex.Match(screen, page + @"\n\s+Title\n\s+Text ""([^""]*)""\n\s+ClearText\n\s+Text ""([^""]*)""").Value;
        }

        [Fact]
        public void ChallengeWindowShowsThreePagesOfNineStages()
        {
            using PlayerSession player = PlayerRun.Start();
            string screen = player.Send(Open);
            Assert.Matches("UIWindow_Challenge\\s+StarText\\s+Text \"0\"", screen);
            Assert.Contains("Challenge A: Combo", Page(screen, "Page_A"));
            Assert.Contains("Challenge B: Comets", Page(screen, "Page_B"));
            Assert.Contains("Challenge C: Endurance", Page(screen, "Page_C"));
            // Three pages, each with none of its nine stages cleared.
            Assert.Equal(3, Regex.Matches(screen, "ClearText\\s+Text \"0/9\"").Count);
            // 27 slots in all, which is three pages of nine.
            Assert.Equal(27, Regex.Matches(screen, "UIComponent_ChallengeSlot\\n").Count);
            // Each page's ninth planet is labelled "9".
            Assert.Equal(3, Regex.Matches(screen, "Planet_09\\s+StageText\\s+Text \"9\"").Count);
            Assert.DoesNotContain("UI_Img_Challenge_Completed", screen);
            Assert.False(On(screen, "Prev"));
            Assert.True(On(screen, "Next"));

            screen = player.Send("tap Next");
            // While the page slides, neither arrow is listed; one second later the middle page
            // shows both.
            Assert.False(On(screen, "Prev") || On(screen, "Next"));
            screen = player.Send("wait 1");
            Assert.True(On(screen, "Prev") && On(screen, "Next"));
            // The third and last page keeps Prev but drops Next.
            screen = player.Send("tap Next\nwait 1");
            Assert.True(On(screen, "Prev"));
            Assert.False(On(screen, "Next"));
            screen = player.Send("tap Prev\nwait 1");
            Assert.True(On(screen, "Prev") && On(screen, "Next"));
        }

        [Fact]
        public void StagePopupStartsTheStageAndAFailureReturnsToTheChallengeWindow()
        {
            using PlayerSession player = PlayerRun.Start();
            string screen = player.Send(Open + "tap Next\nwait 1\ntap Next\nwait 1\ntap Page_C/Slots/UIComponent_ChallengeSlot#3\nwait 1");
            // The third C stage asks for 20 seconds, while the first asks for 10 (checked below).
            Assert.Matches("TitleText\\s+Text \"Challenge C: Endurance\"\\s+ConditionText\\s+Text \"Survive for 20 seconds\"", screen);
            screen = player.Send("tap Cancel\nwait 1");
            Assert.DoesNotContain("UIComponent_ChallengePopup", screen);

            screen = player.Send("tap Page_C/Slots/UIComponent_ChallengeSlot#1\nwait 1");
            Assert.Contains("Survive for 10 seconds", screen);
            screen = player.Send("tap Play\nwait 0.5");
            // In challenge play, ChallengeText shows the seconds left and there is no score. Two
            // seconds later the text reads 8, so it counts down.
            Assert.Matches("ChallengeText\\s+Text \"10\"\\s+StageText\\s+Text \"CHALLENGE\"", screen);
            Assert.DoesNotContain("ScoreText", screen);
            Assert.Matches("ChallengeText\\s+Text \"8\"", player.Send("wait 2"));

            // Ten seconds after Play the time has run out. The result shows FAILED with no Revive,
            // and Continue goes back to the still-open challenge window with C at 0/9.
            screen = player.Send("wait 8");
            Assert.Matches("UIWindow_GameResult[\\s\\S]*FailText\\s+Text \"FAILED\"", screen);
            Assert.DoesNotContain("Revive", screen);
            screen = player.Send("tap Continue\nwait 1");
            Assert.Contains("UIWindow_GameHome", screen);
            Assert.Contains("UIWindow_Challenge", screen);
            Assert.Contains("0/9", Page(screen, "Page_C"));
        }

        [Fact]
        public void ReachingTheComboClearsTheStageForGood()
        {
            // The same prefs file is used by this session and by the later run, so a clear written
            // here can be read back there.
            string prefs = PlayerRun.NewPrefs();
            using (PlayerSession player = PlayerRun.Start("Game", prefs))
            {
                Assert.Contains("Reach a 5 combo", player.Send(Open + "tap Page_A/Slots/UIComponent_ChallengeSlot#1\nwait 1"));
                string screen = player.Send("tap Play\nwait 0.5");
                // Up to 300 steps guard the loop. Each step first checks the counter equals the
                // hits so far, then taps the first listed comet only if its Y is below zero,
                // otherwise it waits 0.1 seconds. The loop stops after the fifth hit, before a
                // "5/5" could be checked.
                for (int shot = 0, i = 0; shot < 5 && i < 300; i++)
                {
                    Assert.Matches("ChallengeText\\s+Text \"" + shot + "/5\"", screen);
                    ScreenComet lowest = ScreenComet.On(screen).FirstOrDefault();
                    bool low = null != lowest && lowest.Y < 0;
                    screen = player.Send(low ? "tap " + lowest.Press() : "wait 0.1");
                    shot += low ? 1 : 0;
                }

                // Cleared on the fifth hit: slow motion, then every comet left explodes.
                Assert.DoesNotContain("UIWindow_GamePlay", screen);
                float y = ScreenComet.On(screen)[0].Y;
                // In slow motion the same comet falls, but by no more than 0.2 in half a second. A
                // negative difference would mean it rose.
                Assert.InRange(y - ScreenComet.On(player.Send("wait 0.5"))[0].Y, 0f, 0.2f);
                screen = player.Send("wait 0.7");
                Assert.Contains("Effect_Img_Comet_AllExplosion", screen);
                Assert.DoesNotContain("RoShamBo", screen);
                // The banner appears a second later and is gone after another 2.5 seconds. By then
                // page A reads 1/9 and planet 1 carries the completed image.
                Assert.Contains("Challenge complete!", player.Send("wait 1"));
                screen = player.Send("wait 2.5");
                Assert.DoesNotContain("Challenge complete!", screen);
                Assert.Contains("1/9", Page(screen, "Page_A"));
                Assert.Matches("Planet_01\\s+StageText\\s+Text \"1\"\\s+Completed\\s+Image UI_Img_Challenge_Completed", screen);
            }

            // A separate run on the same prefs takes the last screen dump. A single completed
            // image shows that only stage A01 was stored.
            string again = PlayerRun.LastScreen(PlayerRun.Run(Open + "screen\n", "Game", prefs));
            Assert.Contains("1/9", Page(again, "Page_A"));
            Assert.Single(Regex.Matches(again, "UI_Img_Challenge_Completed"));
        }

        [Fact]
        public void BackClosesThePopupFirstThenTheChallengeWindow()
        {
            // Two "screen" commands give three parts after the split. Part 0 is the output before
            // the first marker, part 1 is after one back and part 2 is after the second back.
            string output = PlayerRun.Run(Open + "tap UIComponent_ChallengeSlot#2\nwait 1\nback\nwait 1\nscreen\nback\nwait 1\nscreen\n");
            string[] screens = output.Split("--- screen ---");
            Assert.DoesNotContain("UIComponent_ChallengePopup", screens[1]);
            Assert.Contains("UIWindow_Challenge", screens[1]);
            Assert.DoesNotContain("UIWindow_Challenge", screens[2]);
            Assert.Contains("UIWindow_GameHome", screens[2]);
        }

        [Fact]
        public void BrainPowerCountsUpToTheFormulasFigures()
        {
            // Best score 50000; three A stages and all nine C stages cleared.
            string prefs = PlayerRun.NewPrefs();
            // Seeded before start: 7 stars, best score 50000, stages A01, A02 and A05, and C01 to
            // C09 from the Concat (", \"Challenge_C01\": 1" and so on).
            File.WriteAllText(prefs, "{\"Star\": 7, \"Score\": 50000, \"Challenge_A01\": 1, \"Challenge_A02\": 1, \"Challenge_A05\": 1"
                + string.Concat(Enumerable.Range(1, 9).Select(i => ", \"Challenge_C0" + i + "\": 1")) + "}");
            using PlayerSession player = PlayerRun.Start("Game", prefs);
            string screen = player.Send("wait 6\ntap UIWindow_GameHome/BrainPower\nwait 0.5");
            Assert.Matches("UIWindow_BrainPower\\s+StarText\\s+Text \"7\"", screen);
            // The count-up sound is listed while the figures run and is gone 2.5 seconds later,
            // once they have stopped.
            Assert.Contains("audio BRAIN_POWER", screen);

            screen = player.Send("wait 2.5");
            Assert.DoesNotContain("audio BRAIN_POWER", screen);
            // Each row gives its name, the bar's fill and the shown percentage, taken from groups
            // 1, 2 and 3.
            MatchCollection rows = Regex.Matches(screen, @"(\w+)\n\s+Text ""[^""]*""\n\s+Bar\n\s+Image \S+ fill ([\d.]+)\n\s+Value\n\s+Text ""(\d+)%""");
            Assert.Equal("Total 52 Block 44 Analysis 19 Logic 94 Others 50", string.Join(" ", rows.Select(r => r.Groups[1].Value + " " + r.Groups[3].Value)));
            foreach (Match row in rows)
                Assert.InRange(float.Parse(row.Groups[2].Value, CultureInfo.InvariantCulture) * 100 - int.Parse(row.Groups[3].Value), -0.5f, 1.5f);

            // The back key closes the window, and so does its own Back button after the window is
            // reopened.
            Assert.DoesNotContain("UIWindow_BrainPower", player.Send("back"));
            Assert.Contains("UIWindow_BrainPower", player.Send("tap UIWindow_GameHome/BrainPower\nwait 3"));
            Assert.DoesNotContain("UIWindow_BrainPower", player.Send("tap UIWindow_BrainPower/Back"));
        }
    }
}
