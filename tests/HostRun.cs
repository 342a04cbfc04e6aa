using System.Diagnostics;
using Assets.Scripts;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Runs the host program in a process of its own, with the save in a temporary file, feeding it
    /// a script of commands; returns what it printed.
    /// </summary>
    public sealed class HostRun
    {
        public string SavePath { get; } = Path.GetTempFileName();

        /// <summary>
        /// Seeds the save as an earlier start would have left it (a value of the given kind: i, f or s).
        /// </summary>
        public HostRun With(string kind, string key, object value)
        {
            var lines = File.ReadAllLines(SavePath).Where(l => l.Split('\t')[1] != key)
                .Append(kind + "\t" + key + "\t" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            File.WriteAllLines(SavePath, lines);
            return this;
        }

        /// <summary>
        /// A value as the host left it in the save (null when absent).
        /// </summary>
        public string Saved(string key)
        {
            return File.ReadAllLines(SavePath).Select(l => l.Split('\t')).Where(p => p[1] == key).Select(p => p[2]).FirstOrDefault();
        }

        public string Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
                WorkingDirectory = AppContext.BaseDirectory
            };
            start.Environment["PLAYERPREFS_PATH"] = SavePath;
            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (var command in commands.Append("quit"))
                process.StandardInput.WriteLine(command);
            process.StandardInput.Close();
            Assert.True(process.WaitForExit(180000), "host did not end");
            var text = output.Result;
            Assert.DoesNotContain("Exception", text);
            return text;
        }

        /// <summary>
        /// What the host printed after the given command, up to the next command.
        /// </summary>
        public static string After(string output, string command)
        {
            var start = output.IndexOf("> " + command + "\n", StringComparison.Ordinal);
            Assert.True(start >= 0, "no command " + command);
            start += command.Length + 3;
            var end = output.IndexOf("\n> ", start, StringComparison.Ordinal);
            return end < 0 ? output.Substring(start) : output.Substring(start, end - start + 1);
        }
    }

    /// <summary>
    /// For rule tests that call the scripts in this process: a new empty save.
    /// </summary>
    public static class InProcess
    {
        public static void FreshSave()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.GetTempFileName());
            Configuration.ClearAll();
        }

        /// <summary>A fresh save and the menu scene as the host builds it; LeaveMenu ends it.</summary>
        public static void OpenMenu()
        {
            FreshSave();
            Host.MenuScenes.Register();
            Player.RegisterScene("Empty", () => { });
            Player.LoadScene("Menu");
        }

        public static void LeaveMenu()
        {
            Player.LoadScene("Empty");
            Configuration.ClearAll();
        }
    }
}
