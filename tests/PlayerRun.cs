using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs the built Player as a child process with --fast, a fresh prefs file (unless one is
    /// handed in) and a command script, and gives back what it printed.
    /// </summary>
    public static class PlayerRun
    {
        public static string Run(string script, string scene = "Game", string prefs = null)
        {
            prefs ??= NewPrefs();
            ProcessStartInfo info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--fast", "--prefs", prefs, scene })
                info.ArgumentList.Add(arg);

            using Process process = Process.Start(info);
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(script.Replace("\r", ""));
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
            {
                process.Kill(true);
                throw new TimeoutException(output.Result);
            }
            return output.Result + error.Result;
        }

        public static string NewPrefs()
        {
            string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
            File.Delete(path);
            return path;
        }

        /// <summary>
        /// The last `screen` block of the output.
        /// </summary>
        public static string LastScreen(string output)
        {
            int start = output.LastIndexOf("--- screen ---", StringComparison.Ordinal);
            int end = output.IndexOf("--- end ---", Math.Max(start, 0), StringComparison.Ordinal);
            return (start < 0 || end < 0) ? string.Empty : output.Substring(start, end - start);
        }
    }
}
