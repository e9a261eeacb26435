using System.IO;
using System.Reflection;
using Dranono.Mobile.ConsoleHost;
using Dranono.Mobile.Services;
using Xunit;

namespace Dranono.Mobile.Tests.Support
{
    /// <summary>
    /// Tests that build the app in this process share its static container, so they run one at a
    /// time, in this collection.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class InProcess
    {
        public const string Name = "In-process app";

        /// <summary>
        /// The app's container as the console host builds it, without the app start; what the app
        /// prints goes to the writer.
        /// </summary>
        public static ConsolePresenter Build(TextWriter output = null)
        {
            // ServiceGlobals keeps the connectivity service of the first container it was asked in.
            typeof(ServiceGlobals).GetField("_connectivityService", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            System.Environment.SetEnvironmentVariable("DRANONO_DataFolder", Path.Combine(Path.GetTempPath(), "dranono-tests", System.Guid.NewGuid().ToString("N")));
            return Setup.Register(HostSettings.Load(), new ConsoleShell(TextReader.Null, output ?? TextWriter.Null));
        }
    }
}
