using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Dranono.Mobile.Tests.Support
{
    /// <summary>
    /// The back-end stand-in (stubs/Backend), started as its own program on a free port of this
    /// machine; settings are its ASP.NET configuration keys (for example ConfigOverrides__MinimumVersion).
    /// </summary>
    public sealed class BackendServer : IDisposable
    {
        private readonly Process _process;

        public BackendServer()
            : this(Array.Empty<(string, string)>())
        {
        }

        internal BackendServer(params (string Key, string Value)[] settings)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();

            var start = new ProcessStartInfo("dotnet", $"Dranono.Backend.dll --urls {Url}")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            foreach (var (key, value) in settings)
                start.Environment[key] = value;
            _process = Process.Start(start);
            _process.OutputDataReceived += (sender, e) => { };
            _process.ErrorDataReceived += (sender, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            using var client = new HttpClient();
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    if (client.GetAsync(Url + "/api/config").Result.IsSuccessStatusCode)
                        return;
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(100);
            }
            throw new InvalidOperationException("The back-end stand-in did not start");
        }

        public string Url { get; }

        public void Dispose()
        {
            _process.Kill(true);
            _process.Dispose();
        }
    }
}
