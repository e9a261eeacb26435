using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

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
            return output.Result + errors.Result;
        }

        /// <summary>
        /// The screen printed last, from its "== Name ==" line on.
        /// </summary>
        public static string LastScreen(string output)
        {
            var at = output.LastIndexOf("\n== ", StringComparison.Ordinal);
            return at < 0 ? output : output.Substring(at + 1);
        }

        public void Dispose()
        {
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
        }
    }
}
