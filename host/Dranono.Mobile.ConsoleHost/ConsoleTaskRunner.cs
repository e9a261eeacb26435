using System;
using System.Threading.Tasks;
using Dranono.Mobile.Core.Common.Utils;

namespace Dranono.Mobile.ConsoleHost
{
    /// <summary>
    /// The app's TaskRunner, whose background tasks count as the app working until they end, so
    /// that a screen is printed only once what its appearing started has been done.
    /// </summary>
    public class ConsoleTaskRunner : ITaskRunner
    {
        private readonly TaskRunner _runner = new TaskRunner();
        private readonly ConsoleShell _shell;

        public ConsoleTaskRunner(ConsoleShell shell)
        {
            _shell = shell;
        }

        public void BeginInvokeOnMainThread(Action action) => _runner.BeginInvokeOnMainThread(action);

        public async Task Run(Func<Task> task)
        {
            _shell.WorkStarted();
            try
            {
                await _runner.Run(task);
            }
            finally
            {
                _shell.WorkEnded();
            }
        }
    }
}
