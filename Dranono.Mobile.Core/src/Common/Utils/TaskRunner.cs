/*
 * Implements ITaskRunner by passing main-thread dispatch to Xamarin.Essentials and background work
 * to Task.Run.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Dranono.Mobile.Core.Common.Utils
{
    public class TaskRunner : ITaskRunner
    {
        public void BeginInvokeOnMainThread(Action action)
        {
            MainThread.BeginInvokeOnMainThread(action);
        }

        public Task Run(Func<Task> task)
        {
            return Task.Run(task);
        }
    }
}
