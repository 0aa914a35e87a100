using System;
using System.Diagnostics;
using System.IO;
using System.Text;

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
            ProcessStartInfo info = Info(scene, prefs ?? NewPrefs());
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

        /// <summary>
        /// Starts the Player for a session that answers each command as it is sent.
        /// </summary>
        public static PlayerSession Start(string scene = "Game", string prefs = null)
        {
            return new PlayerSession(Process.Start(Info(scene, prefs ?? NewPrefs())));
        }

        static ProcessStartInfo Info(string scene, string prefs)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--fast", "--prefs", prefs, scene })
                info.ArgumentList.Add(arg);
            return info;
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

    /// <summary>
    /// A running Player: Send writes commands, then a `screen`, and gives back all that was
    /// printed up to the end of that screen.
    /// </summary>
    public sealed class PlayerSession : IDisposable
    {
        readonly Process process;
        readonly StringBuilder all = new StringBuilder();

        internal PlayerSession(Process process)
        {
            this.process = process;
            process.ErrorDataReceived += (s, e) => { lock (all) all.AppendLine(e.Data); };
            process.BeginErrorReadLine();
        }

        public string Output { get { lock (all) return all.ToString(); } }

        public string Send(string commands)
        {
            process.StandardInput.Write(commands.Replace("\r", "").TrimEnd('\n') + "\nscreen\n");
            process.StandardInput.Flush();
            StringBuilder text = new StringBuilder();
            for (string line = process.StandardOutput.ReadLine(); null != line; line = process.StandardOutput.ReadLine())
            {
                text.AppendLine(line);
                if ("--- end ---" == line)
                    break;
            }
            lock (all) all.Append(text);
            return text.ToString();
        }

        public void Dispose()
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(60000))
                process.Kill(true);
            lock (all) all.Append(process.StandardOutput.ReadToEnd());
            process.Dispose();
        }
    }
}
