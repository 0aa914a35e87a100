using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// A comet as `screen` shows it: its lane, height and hand, so that a test can answer it.
    /// </summary>
    public sealed class ScreenComet
    {
        public static readonly string[] Shapes = { "Ro", "Sham", "Bo" }, Buttons = { "Rock", "Scissor", "Paper" };

        public string Lane, Hand;
        public float Y;
        public bool Reverse, Paired;
        public bool Hidden { get { return "Hidden" == Hand; } }

        /// <summary> The hand that beats it (rock beats scissors...), or for a reverse comet the hand it beats. </summary>
        public string Press(bool right = true)
        {
            return "UIWindow_GamePlay/" + Lane + "_" + Buttons[(Array.IndexOf(Shapes, Hand) + (right != Reverse ? 2 : 1)) % 3];
        }

        /// <summary> The comets on screen, front (lowest) first; a pair's comets share their height. </summary>
        public static List<ScreenComet> On(string screen)
        {
            List<ScreenComet> comets = Regex.Matches(screen, @"(?m)^  Comet\n((?:    .*\n)+)").Select(m => m.Groups[1].Value).Select(c => new ScreenComet
            {
                Lane = c.Contains("at (-") ? "Left" : "Right",
                Y = float.Parse(Regex.Match(c, @", ([-\d.]+)\)").Groups[1].Value, CultureInfo.InvariantCulture),
                Hand = Regex.Match(c, @"RoShamBoSP\n\s+Sprite Comet_Img_RoShamBo_(\w+) ").Groups[1].Value,
                Reverse = c.Contains("ReverseMarkSP"),
            }).OrderBy(c => c.Y).ToList();
            comets.ForEach(c => c.Paired = comets.Any(o => o.Lane != c.Lane && Math.Abs(o.Y - c.Y) < 0.02f));
            return comets;
        }
    }
}
