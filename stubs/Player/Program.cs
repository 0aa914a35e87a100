// The Player: does the Unity player's part (the Unity engine is not on this machine). It builds
// the scenes, runs the frame loop of the engine stand-in and reads one command a line from stdin:
//   dotnet run --project stubs/Player -- [--fast] [--prefs FILE] [SCENE]
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private static bool fast;
        private static readonly Stopwatch clock = new Stopwatch();
        private static long frames;

        public static int Main(string[] args)
        {
            string prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
            string scene = "Logo";
            for (int i = 0; i < args.Length; i++)
            {
                if ("--fast" == args[i])
                {
                    fast = true;
                }
                else if ("--prefs" == args[i] && i + 1 < args.Length)
                {
                    prefs = args[++i];
                }
                else
                {
                    scene = args[i];
                }
            }

            StandInEngine.UsePrefsFile(prefs);
            StandInEngine.SceneBuilder = Scenes.Build;
            StandInEngine.StartScene(scene);
            clock.Start();

            // Paced, the game keeps running while no command is waiting; --fast runs frames only
            // after commands.
            BlockingCollection<string> input = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                for (string line = Console.ReadLine(); null != line; line = Console.ReadLine())
                {
                    input.Add(line);
                }
                input.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            while (!StandInEngine.QuitRequested && !input.IsCompleted)
            {
                string line;
                if (fast ? !input.TryTake(out line, Timeout.Infinite) : !input.TryTake(out line))
                {
                    if (!fast)
                    {
                        RunFrames(1);
                    }
                    continue;
                }
                RunFrames(Execute(line.Trim()));
            }
            StandInEngine.Quit();
            return 0;
        }

        /// <summary> Runs frames, each waiting for its 1/60 s of the clock unless --fast. </summary>
        private static void RunFrames(long count)
        {
            for (long i = 0; i < count && !StandInEngine.QuitRequested; i++)
            {
                if (!fast)
                {
                    long due = frames * 1000 / 60 - clock.ElapsedMilliseconds;
                    if (due > 0)
                    {
                        Thread.Sleep((int)due);
                    }
                }
                StandInEngine.Frame();
                frames++;
            }
        }

        /// <summary> Carries out one command; answers how many frames to run after it. </summary>
        private static long Execute(string line)
        {
            if (0 == line.Length || line.StartsWith("#", StringComparison.Ordinal))
            {
                return 0;
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "tap":
                case "down":
                case "up":
                    GameObject target = StandInEngine.FindActive(argument);
                    if (null == target)
                    {
                        Console.WriteLine("error: no active object at " + argument);
                        return 1;
                    }
                    Touch(command, target);
                    return 1;
                case "back":
                    StandInEngine.PressKey(KeyCode.Escape);
                    return 1;
                case "wait":
                    double seconds;
                    if (!double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    {
                        Console.WriteLine("error: wait needs a number of seconds: " + argument);
                        return 1;
                    }
                    return Math.Max(1, (long)Math.Round(seconds * 60));
                case "screen":
                    foreach (string shown in StandInScreen.Lines())
                    {
                        Console.WriteLine(shown);
                    }
                    return 1;
                case "quit":
                    Application.Quit();
                    return 0;
                default:
                    Console.WriteLine("error: unknown command: " + line);
                    return 1;
            }
        }

        /// <summary> A tap is a press, a release and a click; a handler's exception is logged as Unity's event system does. </summary>
        private static void Touch(string command, GameObject target)
        {
            try
            {
                if ("up" != command)
                {
                    StandInEngine.PointerDown(target);
                }
                if ("down" != command)
                {
                    StandInEngine.PointerUp(target);
                }
                if ("tap" == command)
                {
                    StandInEngine.Click(target);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
