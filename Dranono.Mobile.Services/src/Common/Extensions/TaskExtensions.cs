/*
 * Attaches fault logging to a task through a continuation.
 */
using System.Threading.Tasks;
using NLog;

namespace Dranono.Mobile.Services.Common.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// The continuation runs only on fault. If task succeeds or is cancelled, the returned task
        /// ends cancelled and awaiting it throws. Reading task.Exception marks the fault observed.
        /// </summary>
        public static Task HandleFault(this Task task, string callerName)
        {
            var handlingTask = task.ContinueWith(t =>
            {
                Logger.Error($"Failed to execute {callerName ?? "undefined"}.");
                Logger.Error(task.Exception);
            }, TaskContinuationOptions.OnlyOnFaulted);
            
            return handlingTask;
        }
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
    }
}
