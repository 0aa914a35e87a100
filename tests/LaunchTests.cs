/*
 * Checks what a launch shows depending on saved prefs: the logo and then the tutorial on a first
 * launch, the game on later ones, and the day count on a new day. Screens splits a run's output
 * into its screen dumps, one per screen command in order, so each assertion indexes a moment of
 * the run. Rings reads which hand buttons carry the hint ring in a dump, which lets a whole
 * tutorial walk be compared as one array of strings.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class LaunchTests
    {
        static string[] Screens(string output)
        {
            // The lazy match stops each dump at its own end marker, so consecutive dumps are not
            // merged into one.
            return Regex.Matches(output, "--- screen ---[\\s\\S]*?--- end ---").Select(m => m.Value).ToArray();
        }

        /// <summary> The hand buttons that show the hint ring, in screen order. </summary>
        static string Rings(string screen)
        {
            // A hand counts only when its name line is followed by a button image line and then a
            // Ring line. A dump with no ringed hand gives an empty string.
            return string.Join(" ", Regex.Matches(screen, "(\\w+)\\r?\\n\\s+Image UI_Img_Btn_\\w+\\r?\\n\\s+Ring").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void LogoPlaysOnceThenTutorialOnTheFirstLaunchAndTheGameLater()
        {
            string prefs = PlayerRun.NewPrefs();
            // Dumps are taken at 1 s and 2.5 s. The logo is gone by the second dump, and the
            // tutorial has taken over.
            string[] first = Screens(PlayerRun.Run("wait 1\nscreen\nwait 1.5\nscreen\nwait 2\n", "Logo", prefs));
            Assert.Contains("LogoImage", first[0]);
            Assert.DoesNotContain("LogoImage", first[1]);
            Assert.Contains("Hit each comet with the hand that beats it!", first[1]);

            // The second launch on the same prefs goes straight to loading the game, so the first
            // run must have saved that the logo and tutorial were seen.
            string later = PlayerRun.LastScreen(PlayerRun.Run("wait 2.5\nscreen\n", "Logo", prefs));
            Assert.Contains("UIWindow_GameLoading", later);
            Assert.DoesNotContain("Tutorial", later);
        }

        [Fact]
        public void TutorialWalksThroughItsStepsThenStartsTheGame()
        {
            // The script has eleven screen commands, which give s[0] to s[10]. Each tap or
            // down-and-up comes between dumps, so every entry of rings below shows which hands
            // were still due at that point.
            string[] s = Screens(PlayerRun.Run(
                "wait 0.5\nscreen\nwait 2.7\nscreen\ntap Left_Rock\nwait 0.2\nscreen\nwait 3\nscreen\n" +
                "tap Right_Paper\nwait 3.2\nscreen\ndown Left_Scissor\nwait 1\nscreen\n" +
                "down Right_Rock\nup Left_Scissor\nup Right_Rock\nwait 3.2\nscreen\n" +
                "tap Left_Paper\nwait 1\nscreen\ntap Left_Scissor\nwait 3.2\nscreen\n" +
                "tap Right_Paper\nwait 1\nscreen\nwait 8\nscreen\n", "Tutorial"));

            Assert.Contains("Hit each comet with the hand that beats it!", s[0]);
            Assert.DoesNotContain("Comet", s[0]);
            // An entry with two names marks a step where both hands must be held together. Empty
            // entries fall before the first comet and after the tutorial.
            string[] rings = { "", "Left_Rock", "", "Right_Paper", "Left_Scissor Right_Rock", "Left_Scissor Right_Rock",
                "Left_Paper", "Left_Scissor", "Right_Paper", "", "" };
            Assert.Equal(rings, s.Select(Rings).ToArray());
            // The left-lane laser starts at x = -1.41.
            Assert.Contains("Sprite LaserBeam_Img_01 at (-1.41", s[2]);
            // One hand held in the third step fires nothing; the strong comet survives its first shot as paper.
            Assert.Equal(2, Regex.Matches(s[5], "Sprite Comet_Img_Color").Count);
            Assert.Contains("Comet_Img_RoShamBo_Bo ", s[7]);
            Assert.Contains("ReverseMarkSP", s[8]);
            Assert.Contains("Tutorial complete!", s[9]);
            Assert.Contains("UIWindow_GameHome", s[10]);
        }

        [Fact]
        public void LaunchOnALaterDayRaisesTheDayCount()
        {
            string prefs = PlayerRun.NewPrefs();
            // The seeded prefs mark the tutorial as done, set day 2 and give yesterday's date as
            // the last connection, so this launch is a new day.
            File.WriteAllText(prefs, "{\"Tutorial\": 1, \"Day\": 2, \"LastConnectionDate\": \"" + DateTime.Today.AddDays(-1).Ticks + "\"}");
            string screen = PlayerRun.LastScreen(PlayerRun.Run("wait 6\ntap UIWindow_GameHome/SkinCollect\nwait 1\nscreen\n", "Game", prefs));
            // Scout and the day-3 Comet Rider.
            Assert.Matches("AmountText\\s+Text \"2/9\"", screen);

            // The game kept today's date when it ended: a second launch today counts no day.
            PlayerRun.Run("wait 6\n", "Game", prefs);
            // Day 2 plus one for the first launch gives 3. A value of 4 would mean the same-day
            // launch had also counted.
            Assert.Contains("\"Day\": 3,", File.ReadAllText(prefs));
        }
    }
}
