using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Dranono.Mobile.ConsoleHost
{
    /// <summary>
    /// Starts the app as the Android splash screen and main activity do, then lets a person (or a
    /// script on standard input) use its screens.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // The phone's locale: the app is for the UK, its prices in pounds and dates day first.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = new CultureInfo("en-GB");
            var settings = HostSettings.Load();
            var shell = new ConsoleShell(Console.In, Console.Out, Console.IsInputRedirected);
            // A link given on the command line is the intent Android starts the app with.
            await shell.Ui.Run(() => Setup.Start(settings, shell, args.Length > 0 ? args[0] : null));
            return await shell.Run();
        }
    }
}
