using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Dranono.Mobile.Tests.Support
{
    /// <summary>
    /// Runs the program as its user does: the console host's start command, with the lines typed
    /// on standard input, and gives back what the console showed. The data folder stays between
    /// runs of one App, as the phone's storage does.
    /// </summary>
    public sealed class App : IDisposable
    {
        private readonly string _backendUrl;

        public App(string backendUrl)
        {
            _backendUrl = backendUrl;
            DataFolder = Path.Combine(Path.GetTempPath(), "dranono-tests", Guid.NewGuid().ToString("N"));
        }

        public string DataFolder { get; }

        /// <summary>
        /// How the last run ended: 0 after quit.
        /// </summary>
        public int ExitCode { get; private set; }

        /// <summary>
        /// Further host settings as environment variables, such as DRANONO_Location.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> Settings { get; } = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// What a user types to log in to demo mode from the first screen.
        /// </summary>
        public static readonly string[] DemoLogin =
        {
            "run NavigateToLoginCommand", "set Username DEMOMODE", "set Password DEMOMODE", "run LoginCommand",
        };

        /// <summary>
        /// Logs in to demo mode, then types the lines.
        /// </summary>
        public string RunDemo(params string[] lines) => Run(DemoLogin.Concat(lines).ToArray());

        public string Run(params string[] lines)
        {
            var start = new ProcessStartInfo("dotnet", "Dranono.Mobile.ConsoleHost.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["DRANONO_DataFolder"] = DataFolder;
            start.Environment["DRANONO_BackendUrl"] = _backendUrl;
            foreach (var setting in Settings)
                start.Environment[setting.Key] = setting.Value;

            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            foreach (var line in lines)
                process.StandardInput.WriteLine(line);
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
            if (!process.WaitForExit(180_000))
            {
                process.Kill(true);
                throw new TimeoutException("The program did not end:\n" + output.Result);
            }
            ExitCode = process.ExitCode;
            return output.Result + errors.Result;
        }

        /// <summary>
        /// Each part stands in the text.
        /// </summary>
        public static void Shows(string text, params string[] parts)
        {
            foreach (var part in parts)
                Assert.Contains(part, text);
        }

        /// <summary>
        /// The screen printed last, from its "== Name ==" line on.
        /// </summary>
        public static string LastScreen(string output)
        {
            var at = output.LastIndexOf("\n== ", StringComparison.Ordinal);
            return at < 0 ? output : output.Substring(at + 1);
        }

        /// <summary>
        /// What the console printed after the line was typed, up to the next line typed: the
        /// occurrence-th time it was typed, counted from 1, or from the end when negative.
        /// </summary>
        public static string After(string output, string line, int occurrence = 1)
        {
            var typed = "$ " + line + "\n";
            var at = occurrence > 0 ? -1 : output.Length;
            for (var i = 0; i < Math.Abs(occurrence) && (i == 0 || at >= 0); i++)
                at = occurrence > 0 ? output.IndexOf(typed, at + 1, StringComparison.Ordinal) : output.LastIndexOf(typed, Math.Max(at - 1, 0), StringComparison.Ordinal);
            if (at < 0)
                throw new InvalidOperationException($"'{line}' was not typed:\n{output}");
            var start = at + typed.Length;
            var next = output.IndexOf("\n$ ", start, StringComparison.Ordinal);
            return next < 0 ? output.Substring(start) : output.Substring(start, next - start);
        }

        public void Dispose()
        {
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
        }
    }
}
